using System;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Filter for retrieving organisation roles
    /// </summary>
    public class OrganisationRoleRequestFilter
    {
        /// <summary>
        /// Perform a search against fields containing strings using the supplied value.
        /// Depending on the endpoint this might be:
        /// - USA: perform a case insensitive search against username
        /// - USO: perform a case insensitive search against name, description
        /// </summary>
        public string FreeTextSearch { get; set; }

        /// <summary>
        /// Filter by name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Filter by description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// CreatedBy and UpdatedBy are matched by user name, and an empty string is sent as null.
        /// </summary>
        public string CreatedBy { get; set; }
        /// <summary>
        /// The date bounds are optional, and a null bound is not applied.
        /// </summary>
        public DateTime? CreatedAfter { get; set; }
        public DateTime? CreatedBefore { get; set; }

        public string UpdatedBy { get; set; }
        public DateTime? UpdatedAfter { get; set; }
        public DateTime? UpdatedBefore { get; set; }
    }
}
