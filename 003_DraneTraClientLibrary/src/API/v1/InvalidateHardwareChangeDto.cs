/*
 * Wraps a single RequestGuid, the same shape as ValidateHardwareChangeDto.
 */
using System;

namespace DraneTra.ClientLibrary.API.v1
{
    public class InvalidateHardwareChangeDto
    {
        public Guid RequestGuid { get; set; }
    }
}
