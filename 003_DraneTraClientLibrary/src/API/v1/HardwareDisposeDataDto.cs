/*
 * Holds the validation Guid and two command byte arrays returned for a dispose request.
 */
using System;

namespace DraneTra.ClientLibrary.API.v1
{
    public class HardwareDisposeDataDto
    {
        public Guid RequestValidationGuid { get; set; }
        public byte[] SetParametersCommand { get; set; }
        public byte[] DisposeLockCommand { get; set; }
    }
}
