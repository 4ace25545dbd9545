namespace DraneTra.ClientLibrary.API.v1
{
    #region Using Directives
    #endregion

    /// <summary>
    ///     Represents additional request options for organisations.
    /// </summary>
    public class OrganisationRequestOptions
    {
        /// <summary>
        ///     Gets or sets a value indicating whether the licence should be included in the result (if present). This is opt-in, since the licence is highly
        ///     confidential.
        /// </summary>
        public bool? IncludeLicence { get; set; }
        
        /// <summary>
        ///     Gets or sets a value indicating whether the metaData should be included in the result (if present). This is opt-in for better performance.
        /// </summary>
        public bool? IncludeMetaData { get; set; }
    }
}
