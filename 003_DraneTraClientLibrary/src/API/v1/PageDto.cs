namespace DraneTra.ClientLibrary.API.v1
{
    #region Using Directives

    #endregion

    /// <summary>
    ///     Represents the data transfer object of a page.
    /// </summary>
    public class PageDto
    {
        #region Properties

        /// <summary>
        ///     Gets or sets the index of the current page.
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        ///     Gets or sets the size of a page.
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        ///     Gets the amount of pages.
        /// </summary>
        public int PageCount { get; set; }

        /// <summary>
        ///     Gets the total amount of all items.
        /// </summary>
        public int Total { get; set; }

        #endregion
    }
}
