using System;
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Request body for creating an asset access right, with the linked users, groups and assets
    /// given by id.
    /// </summary>
    public class AddAssetAccessRightDto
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
        public IEnumerable<int> UserIds { get; set; }
        public IEnumerable<int> UserGroupIds { get; set; }
        public IEnumerable<int> AssetIds { get; set; }
        public IEnumerable<int> AssetGroupIds { get; set; }
    }
}
