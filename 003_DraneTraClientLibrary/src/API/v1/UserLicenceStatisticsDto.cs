/*
 * Holds two licence counts, assigned and maximum, as returned by the statistics call.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    public class UserLicenceStatisticsDto
    {
        public int AssignedLicenceCount { get; set; }
        public int MaximumLicenceCount { get; set; }
    }
}
