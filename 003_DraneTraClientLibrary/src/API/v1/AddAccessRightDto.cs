using System;
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Request body for creating an access right: the writable fields of AccessRightDto, with the
    /// linked users, groups and locks given by id.
    /// </summary>
    public class AddAccessRightDto
    {
        public string Name { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public TimeSpan? DayStartTime { get; set; }
        public TimeSpan? DayEndTime { get; set; }
        public bool OnMonday { get; set; }
        public bool OnTuesday { get; set; }
        public bool OnWednesday { get; set; }
        public bool OnThursday { get; set; }
        public bool OnFriday { get; set; }
        public bool OnSaturday { get; set; }
        public bool OnSunday { get; set; }
        public uint OfflineAvailability { get; set; }
        public IEnumerable<int> UserIds { get; set; }
        public IEnumerable<int> UserGroupIds { get; set; }
        public IEnumerable<LockDto> Locks { get; set; }
        public IEnumerable<int> LockGroupIds { get; set; }

        /// <summary>
        /// A lock of the access right, with its own opening time where it has one.
        /// </summary>
        public class LockDto
        {
            public int LockId { get; set; }
            public byte? CustomOpeningTime { get; set; }
        }
    }
}
