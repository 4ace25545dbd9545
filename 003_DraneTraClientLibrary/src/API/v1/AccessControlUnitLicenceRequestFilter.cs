using System;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Properties left null or empty are left out of the query string entirely.
    /// </summary>
    public class AccessControlUnitLicenceRequestFilter
    {
        public string FreeTextSearch { get; set; }

        /// <summary>
        /// The system ID of the AccessControlUnit.
        /// </summary>
        public string SystemId { get; set; }

        /// <summary>
        /// The name of the access control unit.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// If set, all assigned (true) or unassigned (false) licences are returned.
        /// If left null all licences are returned.
        /// </summary>
        public bool? IsAssigned { get; set; }

        /// <summary>
        /// Licences that were assigned after this date/time are returned.
        /// </summary>
        public DateTime? AssignedAfter { get; set; }

        /// <summary>
        /// Licences that were assigned before this date/time are returned.
        /// </summary>
        public DateTime? AssignedBefore { get; set; }

        /// <summary>
        /// Licences that can be revoked after this date/time are returned.
        /// </summary>
        public DateTime? CanRevokeAfter { get; set; }

        /// <summary>
        /// Licences that can be revoked before this date/time are returned.
        /// </summary>
        public DateTime? CanRevokeBefore { get; set; }
    }
}
