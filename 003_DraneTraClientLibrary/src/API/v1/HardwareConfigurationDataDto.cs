/*
 * Holds the validation Guid and command bytes returned for a configuration request.
 */
using System;

namespace DraneTra.ClientLibrary.API.v1
{
    public class HardwareConfigurationDataDto
    {
        public Guid RequestValidationGuid { get; set; }
        public byte[] ConfigureCommand { get; set; }
    }
}
