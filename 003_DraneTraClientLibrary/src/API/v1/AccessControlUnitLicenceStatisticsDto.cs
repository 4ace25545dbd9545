namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Counts cover the whole organisation.
    /// </summary>
    public class AccessControlUnitLicenceStatisticsDto
    {
        /// <summary>
        /// Number of licences assigned to access control units (regardless if they're expired or revoked).
        /// </summary>
        public int AssignedLicenceCount { get; set; }

        /// <summary>
        /// Maximum number of allowed access control unit licences, given the purchased licenses. This is the same as adding together
        /// the number of licences in all purchased product packages.
        /// </summary>
        public int MaximumLicenceCount { get; set; }
    }
}
