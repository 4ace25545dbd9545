namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Defines request options for organisation roles
    /// </summary>
    public class OrganisationRoleRequestOptions
    {
        /// <summary>
        /// If TRUE the privileges will be returned
        /// </summary>
        public bool? IncludePrivileges { get; set; }

        /// <summary>
        /// If TRUE the meta data fields will be returned
        /// </summary>
        public bool? IncludeMetaData { get; set; }
    }
}
