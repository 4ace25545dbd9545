/*
 * Enums for the v1 API, each pinned to an explicit underlying type and explicit values.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// No member is zero, so an unset ErrorType matches no named value.
    /// </summary>
    public enum ErrorType : ushort
    {
        Unauthorized = 0x0001,
        SystemFailure = 0x0002
    }

    public enum AccessControlUnitKeyType : byte
    {
        InstallationKey = 0x00,
        OfflineKey = 0x01,
        OnlineKey = 0x02
    }

    public enum AssetLogLevel : ushort
    {
        Info = 0x0001,
        Warning = 0x0002,
        Alert = 0x0003
    }

    public enum AssetAction : short
    {
        Taken = 0x0001,
        Deposited = 0x0002
    }
}
