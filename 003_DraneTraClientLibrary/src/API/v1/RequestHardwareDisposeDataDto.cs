/*
 * Request body for RequestHardwareDisposeAsync: two key byte arrays and a device id.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    public class RequestHardwareDisposeDataDto
    {
        public byte[] OfflineKey { get; set; }
        public byte[] InstallationKey { get; set; }

        public byte[] DeviceId { get; set; }
    }
}
