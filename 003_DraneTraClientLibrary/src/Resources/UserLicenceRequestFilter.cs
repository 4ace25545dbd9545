using System;

namespace DraneTra.ClientLibrary.Resources
{
    /// <summary>
    /// Optional criteria for listing user licences. IsAssigned is nullable, so null means both
    /// assigned and unassigned licences.
    /// </summary>
    public class UserLicenceRequestFilter
    {
        /// <summary>
        /// Perform a free text search on supported properties of user licences
        /// </summary>
        public string FreeTextSearch { get; set; }

        /// <summary>
        /// Filter by user email address
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Filter by user given name
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Filter by user surname
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Filter by user username
        /// </summary>
        public string UserName { get; set; }


        #region Licence

        /// <summary>
        /// Filter the list of user licences to only those that are assigned to a user
        /// </summary>
        public bool? IsAssigned { get; set; }

        /// <summary>
        /// Filter the list of user licences to only those that were assigned after a specific date/time
        /// </summary>
        public DateTime? AssignedAfter { get; set; }

        /// <summary>
        /// Filter the list of user licences to only those that were assigned before a specific date/time
        /// </summary>
        public DateTime? AssignedBefore { get; set; }

        /// <summary>
        /// Filter the list of user licences to only those that can be revoked after a specific date/time
        /// </summary>
        public DateTime? CanRevokeAfter { get; set; }

        /// <summary>
        /// Filter the list of user licences to only those that can be revoked before a specific date/time
        /// </summary>
        public DateTime? CanRevokeBefore { get; set; }

        #endregion
    }
}
