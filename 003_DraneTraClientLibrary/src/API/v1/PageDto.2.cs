using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    #region Using Directives

    #endregion

    /// <summary>
    ///     Represents the data transfer object of a page.
    /// </summary>
    /// <typeparam name="T">Represents the type of the data transfer object.</typeparam>
    public class PageDto<T> : PageDto
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="PageDto{T}" /> type.
        /// </summary>
        public PageDto()
        {
            // Content starts as an empty list, so a page that arrives without content can be
            // enumerated without a null check.
            this.Content = new List<T>();
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the content of the page.
        /// </summary>
        public IEnumerable<T> Content { get; set; }

        #endregion
    }
}
