namespace bLockShared.Services
{
    public interface IDeviceInfoService
    {
        /// <summary>The phone's 6-byte device id, the same at every start.</summary>
        byte[] DeviceId { get; }
    }
}
