using System.Net.Http;
using DraneTra.ClientLibrary.API;
using DraneTra.ClientLibrary.Extensions;
using StringExtensions = DraneTra.ClientLibrary.Extensions.StringExtensions;

namespace DraneTra.ClientLibrary.API.v1
{
    #region Using Directives

    #endregion

    /// <summary>
    ///     Represents the request filter for organisations.
    /// </summary>
    public class OrganisationRequestFilter
    {
        /// <summary>
        ///     Gets or sets the free text the entity to search roles by.
        /// </summary>
        public string FreeTextSearch { get; set; }
    }
}
