namespace DraneTra.ClientLibrary.Resources
{
    /// <summary>
    /// Nullable include flags. Null leaves the choice to the server, while false asks for the data
    /// to be excluded.
    /// </summary>
    public class UserGroupRequestOptions
    {
        /// <summary>
        /// Flag indicating whether to include/exclude users in the returned userGroups.
        /// </summary>
        public bool? IncludeUsers { get; set; }

        /// <summary>
        /// Flag indicating whether to include/exclude organisation roles in the returned userGroups.
        /// </summary>
        public bool? IncludeOrganisationRoles { get; set; }

        /// <summary>
        /// Flag indicating whether to include/exclude access rights in the returned userGroups.
        /// </summary>
        public bool? IncludeAccessRights { get; set; }

        /// <summary>
        /// Flag indicating whether to include/exclude access right groups in the returned userGroups.
        /// </summary>
        public bool? IncludeAccessRightGroups { get; set; }

        /// <summary>
        /// Flag indicating whether to include/exclude metaData in the returned userGroups
        /// </summary>
        public bool? IncludeMetaData { get; set; }
    }
}
