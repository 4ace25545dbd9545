/*
 * Read model and query filter for the paged lock-state listing that GetExtendedLockStatesAsync
 * fetches by organisation Guid. ExtendedLockStateDto puts lock and access-control-unit columns
 * onto LockStateDto's state fields. ExtendedLockStateRequestFilter holds the criteria that
 * LocksApi turns into short query keys: one value for each scalar field, and one repeated entry
 * for each element of the collections.
 */
using System;
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// IsUnlocked, IsOpen, UpdatedBy and UpdatedOn come from LockStateDto. The unit's own state
    /// change is carried separately in AccessControlUnitStateUpdatedBy and
    /// AccessControlUnitStateUpdatedOn.
    /// </summary>
    public class ExtendedLockStateDto : LockStateDto
    {
        // Extends Lock
        public int LockId { get; set; }
        public byte LockIndex { get; set; }
        public string LockDescription { get; set; }

        // Extends AccessControlUnit
        public int AccessControlUnitId { get; set; }
        public string AccessControlUnitSystemIdHex { get; set; }
        public string AccessControlUnitName { get; set; }
        public string AccessControlUnitAddress { get; set; }
        public byte? AccessControlUnitBatteryLevel { get; set; }

        // Extends LockState
        public LockStateDto.UserDto AccessControlUnitStateUpdatedBy { get; set; }
        public DateTime? AccessControlUnitStateUpdatedOn { get; set; }
    }

    public class ExtendedLockStateRequestFilter
    {
        /// <summary>
        /// These enums are short-backed because LocksApi casts each selected value to short for the
        /// query string. Unknown is 0, the default of an unset value.
        /// </summary>
        public enum CombinedState : short
        {
            Unknown = 0,
            ClosedAndLocked = 1,
            OpenOrUnlocked = 2,
        }

        public enum UnlockState : short
        {
            Unknown = 0,
            Locked = 1,
            Unlocked = 2,
        }

        public enum OpenState : short
        {
            Unknown = 0,
            Closed = 1,
            Open = 2,
        }

        /// <summary>
        /// Each selected level becomes its own blvl parameter. For example, {Low, High} produces
        /// two blvl entries with values 2 and 4.
        /// </summary>
        public enum BatteryLevel : short
        {
            Unknown = 0,
            None = 1,
            Low = 2,
            Medium = 3,
            High = 4,
        }

        public string FreeTextSearch { get; set; }

        // Extends Lock
        public int? LockId { get; set; }
        /// <summary>
        /// Each byte here is sent as a separate idx parameter, with no cast.
        /// </summary>
        public IEnumerable<byte> LockIndices { get; set; }
        public string LockDescription { get; set; }

        // Extends States
        public IEnumerable<CombinedState> CombinedStates { get; set; }
        public IEnumerable<UnlockState> UnlockStates { get; set; }
        public IEnumerable<OpenState> OpenStates { get; set; }

        // Extends LockState
        public string UpdatedByDisplayName { get; set; }
        public DateTime? UpdatedAfter { get; set; }
        public DateTime? UpdatedBefore { get; set; }

        // Extends AccessControlUnit
        public int? AccessControlUnitId { get; set; }
        public string AccessControlUnitSystemIdHex { get; set; }
        public string AccessControlUnitName { get; set; }
        public string AccessControlUnitAddress { get; set; }
        public IEnumerable<BatteryLevel> BatteryLevels { get; set; }
        public string AccessControlUnitUpdatedByDisplayName { get; set; }
        public DateTime? AccessControlUnitUpdatedAfter { get; set; }
        public DateTime? AccessControlUnitUpdatedBefore { get; set; }
    }
}
