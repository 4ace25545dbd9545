/*
 * LockDto is the lock payload returned by GetLockAsync and GetLocksAsync, with the access control
 * unit nested inside it. LockRequestFilter and LockRequestOptions are read by LocksApi into
 * search, description and includeMetaData.
 */
using System;

namespace DraneTra.ClientLibrary.API.v1
{
    public class LockDto
    {
        public class AccessControlUnitDto
        {
            public int AccessControlUnitId { get; set; }

            public string Name { get; set; }

            /// <summary>
            /// Held here as raw bytes, while the extended lock-state listing carries the system id
            /// as a string.
            /// </summary>
            public byte[] SystemId { get; set; }
        }
        
        public int LockId { get; set; }

        public byte Index { get; set; }

        public string Description { get; set; }

        public byte? CustomOpeningTime { get; set; }

        public AccessControlUnitDto AccessControlUnit;
    }
    public class LockRequestFilter
    {
        public string FreeTextSearch { get; set; }
        public string Description { get; set; }
    }

    public class LockRequestOptions
    {
        public LockRequestOptions()
        {
        }

        public bool? IncludeMetaData { get; set; }
    }

}
