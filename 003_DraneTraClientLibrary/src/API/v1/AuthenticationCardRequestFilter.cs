/*
 * Criteria for querying authentication cards. IsDisabled and UserId are nullable, so leaving them
 * unset is distinct from false or zero. Creation and update can each be bounded by author and by
 * an after/before date pair.
 */
using System;

namespace DraneTra.ClientLibrary.API.v1
{
    public class AuthenticationCardRequestFilter
    {
        public string FreeTextSearch { get; set; }

        public string UID { get; set; }

        public string Data { get; set; }

        public string Description { get; set; }

        public bool? IsDisabled { get; set; }

        public int? UserId { get; set; }

        public string UserDisplayName { get; set; }

        public string CreatedBy { get; set; }

        public DateTime? CreatedAfter { get; set; }

        public DateTime? CreatedBefore { get; set; }

        public string UpdatedBy { get; set; }

        public DateTime? UpdatedAfter { get; set; }

        public DateTime? UpdatedBefore { get; set; }
    }
}
