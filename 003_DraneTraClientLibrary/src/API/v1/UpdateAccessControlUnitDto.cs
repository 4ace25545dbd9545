/*
 * Carries the editable fields of an existing unit for UpdateAccessControlUnitAsync. Unlike the add
 * DTO it has no SystemId and no licence flag, and its lock list also starts empty.
 */
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    public class UpdateAccessControlUnitDto
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string Tags { get; set; }
        public string Color { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public ushort? CustomChargingTime { get; set; }
        public byte[] OfflineKey { get; set; }
        public byte[] OnlineKey { get; set; }
        public byte[] InstallationKey { get; set; }
        public List<LockDto> Locks { get; set; } = new List<LockDto>();

        public class LockDto
        {
            /// <summary>
            /// LockId is nullable, so a lock entry can be sent with or without an id, unlike the
            /// add DTO's locks.
            /// </summary>
            public int? LockId { get; set; }
            public byte Index { get; set; }
            public string Description { get; set; }
            public byte? CustomOpeningTime { get; set; }
        }
    }
}
