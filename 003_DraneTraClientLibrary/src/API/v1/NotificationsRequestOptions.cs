namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Defines request options for notifications
    /// </summary>
    public class NotificationsRequestOptions
    {
        /// <summary>
        /// Null means the flag is left unset and the server default applies.
        /// </summary>
        public bool? IncludeUsers { get; set; }

        public bool? IncludeChangeTrackingInformation { get; set; }

        public bool? IncludeMetaData { get; set; }
    }
}
