/*
 * LockStateDto is the state shape that GetLockStateAsync reads back, with nullable flags and who
 * last changed it. UpdateLockStateDto is the body that both UpdateLockStateAsync overloads send
 * with PATCH.
 */
using System;

namespace DraneTra.ClientLibrary.API.v1
{
    public class LockStateDto
    {
        public class UserDto
        {
            public int? UserId { get; set; }
            public string ExternalUserId { get; set; }
            public string DisplayName { get; set; }
            public bool IsAdministrator { get; set; }
        }

        public bool? IsUnlocked { get; set; }
        public bool? IsOpen { get; set; }
        public UserDto UpdatedBy { get; set; }
        public DateTime? UpdatedOn { get; set; }
    }

    public class UpdateLockStateDto
    {
        /// <summary>
        /// Timestamp is not nullable, so if it is left unset it holds DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime Timestamp { get; set; }
        public bool? IsUnlocked { get; set; }
        public bool? IsOpen { get; set; }
    }
}
