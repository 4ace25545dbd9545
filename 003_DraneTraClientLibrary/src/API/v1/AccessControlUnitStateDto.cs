/*
 * Read model for a unit's state returned by GetAccessControlUnitStateAsync: optional battery
 * level, update time and a nested summary of the user who made the update.
 */
using System;

namespace DraneTra.ClientLibrary.API.v1
{
    public class AccessControlUnitStateDto
    {
        public UserDto UpdatedBy { get; set; }
        public DateTime? UpdatedOn { get; set; }
        public byte? BatteryLevel { get; set; }

        public class UserDto
        {
            public int? UserId { get; set; }
            public string ExternalUserId { get; set; }
            public string DisplayName { get; set; }
        }
    }
}
