/*
 * Request body for RequestHardwareConfigurationAsync: three key byte arrays and a device id.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    public class RequestHardwareConfigurationDataDto
    {
        public byte[] OfflineKey { get; set; }
        public byte[] OnlineKey { get; set; }
        public byte[] InstallationKey { get; set; }
        public byte[] DeviceId { get; set; }
    }
}
