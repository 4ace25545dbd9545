using System;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Update a notification
    /// </summary>
    public class UpdateSystemNotificationDto
    {
        /// <summary>
        /// The notification message
        /// </summary>
        public NotificationMessageDto NotificationMessage { get; set; }

        /// <summary>
        /// Use this for popup notification
        /// </summary>
        /// <remarks>
        /// Note: this will change how notifications are sent to the users so this may be ignored where needed.
        /// For example, push notifications will not be sent if this is false
        /// </remarks>
        public NotificationType NotificationType { get; set; }

        /// <summary>
        /// Mark as server message
        /// </summary>
        public bool IsHighPriority { get; set; }

        /// <summary>
        /// When this will expire on UTC
        /// If not set then notification is always valid until removed
        /// </summary>
        /// <remarks>Only used for high priority notifications</remarks>
        public DateTime? HighPriorityExpiresOnUtc { get; set; }

        /// <summary>
        /// The minimum creation date on UTC
        /// </summary>
        public DateTime? MinimunCreationDateOnUtc { get; set; }
    }
}
