/*
 * One-byte command codes for the lock protocol, in the ranges 0x01 to 0x06, 0x0A to 0x0F and 0x26
 * to 0x29, plus 0x2C.
 */
namespace GALNEREL.BelviDor.Communication
{
  public enum LockCommand : byte
  {
    Produce = 0x01,
    Configure = 0x02,
    Dispose = 0x03,
    RequestNonce = 0x04,
    VerifyNonce = 0x05,
    Unlock = 0x06,
    GetState = 0x0A,
    SetOfflineParameters = 0x0B,
    GetMacAddresses = 0x0C,
    WriteUpdateData = 0x0D,
    ReadUpdateData = 0x0E,
    Reset = 0x0F,

    UnlockSubElement = 0x26,
    GetModuleInfo = 0x27,
    UpdateModule = 0x28,

    SetOnlineParameters = 0x29,

    GetExtendedState = 0x2C,
  }
}
