using bLockShared.Services;
using DraneTra.ClientLibrary.API.v1;
using System.Security.Cryptography;

namespace bLockShared.Platforms
{
    /// <summary>
    /// The phone's device id: made once at random and kept in the app's settings.
    /// </summary>
    public class DeviceInfoService : IDeviceInfoService
    {
        private readonly ISettingsService settingsService;

        public DeviceInfoService(ISettingsService settingsService)
        {
            this.settingsService = settingsService;
        }

        public byte[] DeviceId => settingsService.DeviceId ??= RandomNumberGenerator.GetBytes(HardwareApiConstants.DeviceIdSize);
    }
}
