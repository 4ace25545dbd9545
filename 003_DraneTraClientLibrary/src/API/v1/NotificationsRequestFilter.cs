/*
 * Carries optional notification search criteria; NotificationsApi maps each property to a query
 * parameter, sending FreeTextSearch as search and the rest under their camel-cased names.
 */
using System;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Filter for retrieving notifications
    /// </summary>
    public class NotificationsRequestFilter
    {
        public string FreeTextSearch { get; set; }

        public string CreatedBy { get; set; }

        public DateTime? CreatedAfter { get; set; }

        public DateTime? CreatedBefore { get; set; }

        public string UpdatedBy { get; set; }

        public DateTime? UpdatedAfter { get; set; }

        public DateTime? UpdatedBefore { get; set; }
    }
}
