/*
 * Carries the fields for creating an access control unit, as sent by AddAccessControlUnitAsync:
 * names and tags, optional coordinates and charging time, the SystemId and key byte arrays, a
 * licence flag, and its locks.
 */
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    public class AddAccessControlUnitDto
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string Tags { get; set; }
        public string Color { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public ushort? CustomChargingTime { get; set; }
        public byte[] SystemId { get; set; }
        public byte[] OfflineKey { get; set; }
        public byte[] OnlineKey { get; set; }
        public byte[] InstallationKey { get; set; }
        public bool AssignLicence { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new DTO sends no locks unless entries are added, and Locks
        /// is not null unless set to null.
        /// </summary>
        public List<LockDto> Locks { get; set; } = new List<LockDto>();

        public class LockDto
        {
            public byte Index { get; set; }
            public string Description { get; set; }
            public byte? CustomOpeningTime { get; set; }
        }
    }
}
