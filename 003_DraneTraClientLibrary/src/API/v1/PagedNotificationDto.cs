using System;
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Defines a notification with its basic properties
    /// </summary>
    public class PagedNotificationDto : ChangeTrackingDto
    {
        /// <summary>
        /// The notification id
        /// </summary>
        public int NotificationId { get; set; }

        /// <summary>
        /// When this will expire on UTC
        /// </summary>
        public DateTime HighPriorityExpiresOnUtc { get; set; }

        /// <summary>
        /// True if this notification was set to all users
        /// </summary>
        public bool AllUsersInOrganisation { get; set; }

        /// <summary>
        /// The notification type
        /// </summary>
        public NotificationType NotificationType { get; set; }

        /// <summary>
        /// True if this is a system notification
        /// </summary>
        public bool IsSystemNotification { get; set; }

        /// <summary>
        /// True if this notification is high priority
        /// </summary>
        public bool IsHighPriority { get; set; }

        /// <summary>
        /// True if users can delete this notification
        /// </summary>
        public bool UsersDeletable { get; set; }

        /// <summary>
        /// True if to use push notifications
        /// </summary>
        /// <remarks>
        /// This only has affect if <see cref="IsSystemNotification"/> is false
        /// </remarks>
        public bool UsePushNotification { get; set; }

        /// <summary>
        /// The message's title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The message
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// The organisation which this notification belongs to
        /// </summary>
        public OrganisationDto Organisation { get; set; }

        /// <summary>
        /// A nested type kept separate from OrganisationRoleDto.OrganisationDto even though both
        /// have the same shape.
        /// </summary>
        public class OrganisationDto
        {
            /// <summary>
            /// The organisation's id
            /// </summary>
            public int OrganisationId { get; set; }

            /// <summary>
            /// The organisation's name
            /// </summary>
            public string Name { get; set; }
        }

        /// <summary>
        /// The users assigned to this notification
        /// </summary>
        public List<UserDto> Users { get; set; }

        /// <summary>
        /// A nested user summary, distinct from PushNotificationResponseDto.UserDto.
        /// </summary>
        public class UserDto
        {
            /// <summary>
            /// The user's id
            /// </summary>
            public int UserId { get; set; }

            /// <summary>
            /// The user' name
            /// </summary>
            public string UserName { get; set; }

            /// <summary>
            /// The user's email
            /// </summary>
            public string Email { get; set; }

            /// <summary>
            /// The user's first name
            /// </summary>
            public string FirstName { get; set; }

            /// <summary>
            /// The user's last name
            /// </summary>
            public string LastName { get; set; }

        }
    }
}
