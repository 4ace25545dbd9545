/*
 * Carries one asset access right as read back from the server: its validity period, optional times
 * of day, weekday flags, disabled flag and key use count, plus slim copies of linked records. The
 * nested types keep only ids and display fields, so a linked user, group, asset or organisation
 * here is not a full record.
 */
using System;
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// An asset access right with its linked users, groups, assets and organisation; the
    /// counterpart of AccessRightDto for assets. Counts and lists are filled as the request
    /// options ask.
    /// </summary>
    public class AssetAccessRightDto : ChangeTrackingDto
    {
        public int AssetAccessRightId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Start and End are not nullable, so every right carries both bounds; only DayStartTime
        /// and DayEndTime may be left out.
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
        public bool IsDisabled { get; set; }
        public uint CurrentKeyUseCount { get; set; }
        /// <summary>
        /// The four counts are separate properties from the lists below, so a count can be present
        /// while its list is null, and the other way round.
        /// </summary>
        public int? UserCount { get; set; }
        public int? UserGroupCount { get; set; }
        public int? AssetCount { get; set; }
        public int? AssetGroupCount { get; set; }
        public List<UserDto> Users { get; set; }
        public List<UserGroupDto> UserGroups { get; set; }
        public List<AssetDto> Assets { get; set; }
        public List<AssetGroupDto> AssetGroups { get; set; }
        public OrganisationDto Organisation { get; set; }

        /// <summary>
        /// Within this class the names UserDto, AssetDto, OrganisationDto and the other nested
        /// names resolve to these nested types, not to any type of the same name in the namespace.
        /// </summary>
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

        public class AssetDto
        {
            public int AssetId { get; set; }
            public string UID { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
        }

        public class AssetGroupDto
        {
            public int AssetGroupId { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
        }

        public class OrganisationDto
        {
            public int OrganisationId { get; set; }
            public string Name { get; set; }
        }
    }
}
