/*
 * Wraps the RequestGuid sent by both ValidateHardwareChangeAsync and
 * InvalidateHardwareChangeAsync.
 */
using System;

namespace DraneTra.ClientLibrary.API.v1
{
    public class ValidateHardwareChangeDto
    {
        public Guid RequestGuid { get; set; }
    }
}
