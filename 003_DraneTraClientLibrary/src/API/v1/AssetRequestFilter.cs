/*
 * Search criteria for asset pages. AssetsApi sends FreeTextSearch as search and the other fields
 * under camel-cased names. Strings go through ToNullIfEmpty, and IsVerified and the date bounds
 * are nullable, so they can be left unset.
 */
using System;

namespace DraneTra.ClientLibrary.API.v1
{
    public class AssetRequestFilter
    {
        public string FreeTextSearch { get; set; }

        public string UID { get; set; }

        public string Data { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Location { get; set; }

        public bool? IsVerified { get; set; }

        public string CreatedBy { get; set; }

        public DateTime? CreatedAfter { get; set; }

        public DateTime? CreatedBefore { get; set; }

        public string UpdatedBy { get; set; }

        public DateTime? UpdatedAfter { get; set; }

        public DateTime? UpdatedBefore { get; set; }
    }
}
