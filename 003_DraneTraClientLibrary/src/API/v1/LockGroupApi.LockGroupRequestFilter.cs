/*
 * Lock group search criteria. Every property is nullable, and the created and updated dates each
 * form an optional range from an After bound to a Before bound.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    using System;

    public class LockGroupRequestFilter
    {
        public string FreeTextSearch { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedAfter { get; set; }
        public DateTime? CreatedBefore { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime? UpdatedAfter { get; set; }
        public DateTime? UpdatedBefore { get; set; }
    }
}
