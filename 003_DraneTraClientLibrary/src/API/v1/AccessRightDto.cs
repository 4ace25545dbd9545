/*
 * Describes one access right: its validity window, an optional daily time band, weekday flags,
 * counters, and the linked users, groups, locks, access right groups and organisation, each as a
 * small nested DTO. Inside this class these nested types take precedence over any same-named types
 * elsewhere in the namespace.
 */
using System;
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    public class AccessRightDto : ChangeTrackingDto
    {
        public int AccessRightId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Start and End are non-nullable, so if a payload omits them they keep default(DateTime).
        /// DayStartTime and DayEndTime, by contrast, can be null.
        /// </summary>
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
        public bool IsDisabled { get; set; }
        public uint CurrentKeyUseCount { get; set; }
        /// <summary>
        /// The counts are nullable ints kept apart from the Users, UserGroups, Locks and LockGroups
        /// lists. Those lists have no initializer and stay null unless assigned.
        /// </summary>
        public int? UserCount { get; set; }
        public int? UserGroupCount { get; set; }
        public int? LockCount { get; set; }
        public int? LockGroupCount { get; set; }
        public List<UserDto> Users { get; set; }
        public List<UserGroupDto> UserGroups { get; set; }
        public List<LockDto> Locks { get; set; }
        public List<LockGroupDto> LockGroups { get; set; }
        public List<AccessRightGroupDto> AccessRightGroups { get; set; }
        public OrganisationDto Organisation { get; set; }

        public class UserDto
        {
            public int UserId { get; set; }
            public string Email { get; set; }
            public string UserName { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
        }

        public class UserGroupDto
        {
            public int UserGroupId { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
        }

        public class LockDto
        {
            public int LockId { get; set; }
            public byte Index { get; set; }
            /// <summary>
            /// Within AccessRightDto this name resolves to the nested AccessControlUnitDto below,
            /// whose SystemId is a byte array, not to the AccessControlUnitDto returned by
            /// AccessControlUnitsApi.
            /// </summary>
            public AccessControlUnitDto AccessControlUnit { get; set; }
            public string Description { get; set; }
            public byte? CustomOpeningTime { get; set; }
        }

        public class LockGroupDto
        {
            public int LockGroupId { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
        }

        public class AccessRightGroupDto
        {
            public int AccessRightGroupId { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
        }

        public class AccessControlUnitDto
        {
            public int AccessControlUnitId { get; set; }
            public string Name { get; set; }
            public string Address { get; set; }
            public double? Latitude { get; set; }
            public double? Longitude { get; set; }
            public byte[] SystemId { get; set; }
        }

        public class OrganisationDto
        {
            public int OrganisationId { get; set; }
            public string Name { get; set; }
        }
    }
}
