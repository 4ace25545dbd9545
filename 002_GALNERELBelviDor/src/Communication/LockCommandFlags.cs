/*
 * Packet flag bits naming how a packet was encrypted: offline 0x01, online 0x02, install 0x04.
 */
using System;



namespace GALNEREL.BelviDor.Communication
{
  [Flags]
  public enum LockCommandFlags : byte
  {
    None = 0,

    OfflineEncrypted = 1 << 0,
    OnlineEncrypted = 1 << 1,
    InstallEncrypted = 1 << 2
  }
}
