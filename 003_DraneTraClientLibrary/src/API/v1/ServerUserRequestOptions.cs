namespace DraneTra.ClientLibrary.API.v1
{
    #region Using Directives

    #endregion

    /// <summary>
    ///     Represents additional request options for server users.
    /// </summary>
    public class ServerUserRequestOptions
    {
        /// <summary>
        ///     Gets or sets a value indicating whether the roles should be included in the result (if present). This is opt-in for better performance.
        /// </summary>
        public bool? IncludeRoles { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the managed organisations should be included in the result (if present). This is opt-in for better
        ///     performance.
        /// </summary>
        public bool? IncludeManagedOrganisations { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the change tracking information should be included in the result (if present). This is opt-in for
        ///     better performance.
        /// </summary>
        public bool? IncludeChangeTrackingInformation { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the metaData should be included in the result (if present). This is opt-in for better performance.
        /// </summary>
        public bool? IncludeMetaData { get; set; }
    }
}
