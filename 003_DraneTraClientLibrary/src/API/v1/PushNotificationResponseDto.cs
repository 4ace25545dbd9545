using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Result of a push send. Success and Failure are counts, and FailedUsers lists the users
    /// behind the failures.
    /// </summary>
    public class PushNotificationResponseDto
    {
        /// <summary>
        /// Number how many push notifications in the response were sent successfully
        /// </summary>
        public long Success { get; set; }

        /// <summary>
        /// Number how many push notifications in the response failed to be delivered
        /// </summary>
        public long Failure { get; set; }

        /// <summary>
        /// The users which failed to get the push notification send to them
        /// </summary>
        public List<UserDto> FailedUsers { get; set; }

        /// <summary>
        /// A nested type with the same fields as PagedNotificationDto.UserDto, but a separate type.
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
