/*
 * Lock group as the API returns it. It inherits change-tracking fields from its base class and
 * holds its owning organisation plus nested summaries of its locks and access rights.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    using System;
    using System.Collections.Generic;

    public class LockGroupDto : ChangeTrackingDto
    {
        public int LockGroupId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public OrganisationDto Organisation { get; set; }
        public List<LockDto> Locks { get; set; }
        public List<AccessRightDto> AccessRights { get; set; }

        public class OrganisationDto
        {
            public int OrganisationId { get; set; }
            public string Name { get; set; }
        }

        public class LockDto
        {
            public int LockId { get; set; }
            public AccessControlUnitDto AccessControlUnit;
            /// <summary>
            /// A byte, so Index ranges from 0 to 255.
            /// </summary>
            public byte Index { get; set; }
            public string Description { get; set; }
            /// <summary>
            /// Nullable byte: either null or a value from 0 to 255.
            /// </summary>
            public byte? CustomOpeningTime { get; set; }
        }

        public class AccessControlUnitDto
        {
            public int AccessControlUnitId { get; set; }
            public byte[] SystemId { get; set; }
            public string Name { get; set; }
        }

        public class AccessRightDto
        {
            public int AccessRightId { get; set; }
            public string Name { get; set; }

            /// <summary>
            /// Start and End are not nullable, so both always carry a value.
            /// </summary>
            public DateTime Start { get; set; }
            public DateTime End { get; set; }

            /// <summary>
            /// Both are nullable, giving an optional daily time window alongside the Start to End
            /// date range.
            /// </summary>
            public TimeSpan? DayStartTime { get; set; }
            public TimeSpan? DayEndTime { get; set; }

            /// <summary>
            /// One flag per weekday, seven in all.
            /// </summary>
            public bool OnMonday { get; set; }
            public bool OnTuesday { get; set; }
            public bool OnWednesday { get; set; }
            public bool OnThursday { get; set; }
            public bool OnFriday { get; set; }
            public bool OnSaturday { get; set; }
            public bool OnSunday { get; set; }
            
            public uint OfflineAvailability { get; set; }
        }
    }
}
