using System;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Asset access right request filter.
    /// </summary>
    public class AssetAccessRightRequestFilter
    {
        /// <summary>Initializes a new instance of the <see cref="AssetAccessRightRequestFilter" /> class.</summary>
        public AssetAccessRightRequestFilter() { }

        /// <summary>
        /// Search for partial matches across a range of fields.
        /// </summary>
        public string FreeTextSearch { get; set; }

        /// <summary>
        /// Determines whether the responses should be limited based on if the asset access right has a valid until date.
        /// </summary>
        public bool? IsExpired { get; set; }

        /// <summary>
        /// Filter on if the asset access right is enabled or disabled.
        /// </summary>
        public bool? IsDisabled { get; set; }

        /// <summary>
        /// Filter out Asset access rights where used UseCount is &lt;= to the value
        /// </summary>
        public uint? UseCountLesserThanOrEqual { get; set; }

        /// <summary>
        /// Filter out Asset access rights where used UseCount is &gt;= to the value
        /// </summary>
        public uint? UseCountGreaterThanOrEqual { get; set; }

        /// <summary>
        /// Filter out Asset access rights where Name contains the provided value
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Filter out Asset access rights where CreatedBy contains the provided value
        /// </summary>
        public string CreatedBy { get; set; }

        /// <summary>
        /// Filter out Asset access rights where CreatedAt is &gt;= to the provided value
        /// </summary>
        public DateTime? CreatedAfter { get; set; }

        /// <summary>
        /// Filter out Asset access rights where CreatedAt is &lt;= to the provided value
        /// </summary>
        public DateTime? CreatedBefore { get; set; }

        /// <summary>
        /// Filter out Asset access rights where UpdatedBy contains the provided value
        /// </summary>
        public string UpdatedBy { get; set; }

        /// <summary>
        /// Filter out Asset access rights where UpdatedAt is &gt;= to the provided value
        /// </summary>
        public DateTime? UpdatedAfter { get; set; }

        /// <summary>
        /// Filter out Asset access rights where UpdatedAt is &lt;= to the provided value
        /// </summary>
        public DateTime? UpdatedBefore { get; set; }
    }
}
