/*
 * Request body for both state PATCH calls: a timestamp and an optional battery level.
 */
using System;

namespace DraneTra.ClientLibrary.API.v1
{
    public class UpdateAccessControlUnitStateDto
    {
        public DateTime Timestamp { get; set; }
        public byte? BatteryLevel { get; set; }
    }
}
