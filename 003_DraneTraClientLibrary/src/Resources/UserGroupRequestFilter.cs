using System;

namespace DraneTra.ClientLibrary.Resources
{
    /// <summary>
    /// Optional criteria for listing user groups. Any property left null or empty is left out of
    /// the query.
    /// </summary>
    public class UserGroupRequestFilter
    {
        /// <summary>
        /// Perform a free text search on supported properties of userGroups
        /// </summary>
        public string FreeTextSearch { get; set; }

        /// <summary>
        /// Filter by userGroup name
        /// </summary>
        public string Name { get; set; }


        /// <summary>
        /// Filter by userGroup description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Filter by userGroup external ID
        /// </summary>
        public string ExternalId { get; set; }


        #region Change Tracking

        /// <summary>
        /// Filter the list of userGroups to only those that were created by a user with the specified email address
        /// </summary>
        public string CreatedBy { get; set; }

        /// <summary>
        /// Filter the list of userGroups to only those that were created after a specific date/time
        /// </summary>
        public DateTime? CreatedAfter { get; set; }

        /// <summary>
        /// Filter the list of userGroups to only those that were created before a specific date/time
        /// </summary>
        public DateTime? CreatedBefore { get; set; }

        /// <summary>
        /// Filter the list of userGroups to only those that were updated by a user with the specified email address
        /// </summary>
        public string UpdatedBy { get; set; }

        /// <summary>
        /// Filter the list of userGroups to only those that were last updated after a specific date/time
        /// </summary>
        public DateTime? UpdatedAfter { get; set; }

        /// <summary>
        /// Filter the list of userGroups to only those that were last updated before a specific date/time
        /// </summary>
        public DateTime? UpdatedBefore { get; set; }

        #endregion
    }
}
