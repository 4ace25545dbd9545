using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Request body for the sendpushnotification endpoint. Set UserIds to null to target every user
    /// in the organisation.
    /// </summary>
    public class PushNotificationDto
    {
        /// <summary>
        /// The message title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// The user IDs to send the push notification to.
        /// Leave this NULL to send the push notification to all users in the organisation
        /// </summary>
        /// <remarks>
        /// Although this is required on the backend, leave it NULL to send the notification to all users
        /// </remarks>
        public IEnumerable<int> UserIds { get; set; }
    }
}
