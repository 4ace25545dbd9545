using System;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Text criteria and date ranges for searching units. A criterion left null does not restrict
    /// the search.
    /// </summary>
    public class AccessControlUnitRequestFilter
    {
        public string FreeTextSearch { get; set; }

        /// <summary>
        /// The system ID of the access control unit.
        /// </summary>
        public string SystemId { get; set; }

        /// <summary>
        /// The name of the access control unit.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The address of the access control unit.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// A comma separated list of tags. Example: tag1,tag2,tag3.
        /// </summary>
        public string Tags { get; set; }

        /// <summary>
        /// The colour of the item. Example: #E5F5FA, rgb(255, 0, 0), hsl(60,75%,50%), red.
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// Always filter by licensed (true) or unlicensed (false)? Both are always returned if left null.
        /// </summary>
        public bool? IsLicensed { get; set; }

        /// <summary>
        /// The name of the account that created the access control unit.
        /// </summary>
        public string CreatedBy { get; set; }

        /// <summary>
        /// Includes access control units created after this date/time.
        /// </summary>
        public DateTime? CreatedAfter { get; set; }

        /// <summary>
        /// Includes access control units created before this date/time.
        /// </summary>
        public DateTime? CreatedBefore { get; set; }

        /// <summary>
        /// The name of the account that last updated the access control unit.
        /// </summary>
        public string UpdatedBy { get; set; }

        /// <summary>
        /// Includes access control units last updated after this date/time.
        /// </summary>
        public DateTime? UpdatedAfter { get; set; }

        /// <summary>
        /// Includes access control units last updated before this date/time.
        /// </summary>
        public DateTime? UpdatedBefore { get; set; }
    }
}
