using System;
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Access right request filter.
    /// </summary>
    public class AccessRightRequestFilter
    {
        /// <summary>Initializes a new instance of the <see cref="AccessRightRequestFilter" /> class.</summary>
        public AccessRightRequestFilter() { }

        /// <summary>
        /// Search for partial matches across a range of fields.
        /// </summary>
        public string FreeTextSearch { get; set; }

        /// <summary>
        /// Determines whether the responses should be limited based on if the access right has a valid until date.
        /// </summary>
        public bool? IsExpired { get; set; }

        /// <summary>
        /// Filter on if the access right is enabled or disabled.
        /// </summary>
        public bool? IsDisabled { get; set; }

        /// <summary>
        /// Filter out Access rights where used UseCount is &lt;= to the value
        /// </summary>
        public uint? UseCountLesserThanOrEqual { get; set; }

        /// <summary>
        /// Filter out Access rights where used UseCount is &gt;= to the value
        /// </summary>
        public uint? UseCountGreaterThanOrEqual { get; set; }

        /// <summary>
        /// Filters out Access rights where Name contains the provided value
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Filters out Access rights where Locks' Description contains the provided value
        /// </summary>
        public string LockDescription { get; set; }

        /// <summary>
        /// Filters out Access rights where Locks' Name contains the provided value
        /// </summary>
        public string LockName { get; set; }

        /// <summary>
        /// Filters out Access rights where Users' FullName contains the provided value
        /// </summary>
        public string UserFullName { get; set; }

        /// <summary>
        /// Filters out Access rights where CreatedBy contains the provided value
        /// </summary>
        public string CreatedBy { get; set; }

        /// <summary>
        /// Filters out Access rights where CreatedAt is &gt;= to the provided value
        /// </summary>
        public DateTime? CreatedAfter { get; set; }

        /// <summary>
        /// Filters out Access rights where CreatedAt is &lt;= to the provided value
        /// </summary>
        public DateTime? CreatedBefore { get; set; }

        /// <summary>
        /// Filters out Access rights where UpdatedBy contains the provided value
        /// </summary>
        public string UpdatedBy { get; set; }

        /// <summary>
        /// Filters out Access rights where UpdatedAt is &gt;= to the provided value
        /// </summary>
        public DateTime? UpdatedAfter { get; set; }

        /// <summary>
        /// Filters out Access rights where UpdatedAt is &lt;= to the provided value
        /// </summary>
        public DateTime? UpdatedBefore { get; set; }

        /// <summary>
        /// Filters out Access rights where where the locks has any of the provided indexes
        /// </summary>
        public List<byte> LockIndices { get; set; } = new List<byte>();
    }
}
