/*
 * Filter criteria for querying access control unit key log entries; every member is nullable or a
 * collection, so each criterion can be left unset.
 */
using System;
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    public class AccessControlUnitKeyLogRequestFilter
    {
        public string FreeTextSearch { get; set; }

        public string SystemId { get; set; }

        public DateTime? TimestampUtcAfter { get; set; }

        public DateTime? TimestampUtcBefore { get; set; }

        public IEnumerable<AccessControlUnitKeyType> KeyTypes { get; set; }

        public string Key { get; set; }

        public IEnumerable<UpdateTypeFilter> UpdateTypes { get; set; }

        /// <summary>
        /// Values a caller can list in UpdateTypes to select entries by how the key was updated.
        /// </summary>
        public enum UpdateTypeFilter 
        {
            Unknown,
            Manual,
            Configuration
        }
    }
}
