using System;
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// One lock access log entry. Nested types hold copies of the linked records; any of them may
    /// be null where the entry has no link.
    /// </summary>
    public class LockAccessLogDto
    {
        public int LockAccessLogId { get; set; }
        public DateTime Timestamp { get; set; }
        public LockAccessAction Action { get; set; }
        public int? AccessRightId { get; set; }
        public byte[] DeviceId { get; set; }
        public UserDto User { get; set; }
        public LockDto Lock { get; set; }
        public AccessControlUnitDto AccessControlUnit { get; set; }

        public class UserDto
        {
            public int UserId { get; set; }
            public string UserName { get; set; }
            public string Email { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
        }

        public class LockDto
        {
            public int LockId { get; set; }
            public byte Index { get; set; }
            public string Description { get; set; }
        }

        public class AccessControlUnitDto
        {
            public int AccessControlUnitId { get; set; }
            public string Name { get; set; }
            public byte[] SystemId { get; set; }
        }
    }

    /// <summary>
    /// Request body for logging a lock access; the lock is named by its unit's system id and its
    /// index in that unit.
    /// </summary>
    public class AddLockAccessLogDto
    {
        public DateTime Timestamp { get; set; }
        public LockAccessAction Action { get; set; }
        public byte[] LockSystemId { get; set; }
        public byte LockIndex { get; set; }
        public int? AccessRightId { get; set; }
        public byte[] DeviceId { get; set; }
    }

    /// <summary>
    /// Filters for the calling user's own lock access logs; any field left null does not narrow
    /// the results.
    /// </summary>
    public class MyLockAccessLogRequestFilter
    {
        public string FreeTextSearch { get; set; }

        public List<LockAccessAction> Action { get; set; }

        public List<byte> LockIndices { get; set; }

        public string LockDescription { get; set; }

        public string SystemId { get; set; }

        public string AccessControlUnitName { get; set; }

        public int? AccessControlUnitId { get; set; }

        public int? LockId { get; set; }

        /// <summary>
        /// After and Before bound the entry Timestamp as a time window.
        /// </summary>
        public DateTime? After { get; set; }

        public DateTime? Before { get; set; }
    }

    /// <summary>
    /// Filters for an organisation's lock access logs: those of the own logs and the user.
    /// </summary>
    public class LockAccessLogRequestFilter : MyLockAccessLogRequestFilter
    {
        public string UserFullName { get; set; }

        public int? UserId { get; set; }
    }

    /// <summary>
    /// Holds no options yet; it keeps the log calls the same shape as the other clients.
    /// </summary>
    public class MyLockAccessLogRequestOptions
    {
    }

    /// <summary>
    /// Holds no options yet; it keeps the log calls the same shape as the other clients.
    /// </summary>
    public class LockAccessLogRequestOptions
    {
    }
}
