/*
 * Mutable command packet: it re-declares the read-only packet's command, flags and data with
 * setters, and adds online, offline and install encryption of the packet, each reporting success
 * as a bool.
 */
using System.Collections.Generic;



namespace GALNEREL.BelviDor.Communication
{
  public interface ILockCommandPacket : IReadOnlyLockCommandPacket
  {
    new byte Command { get; set; }
    new byte Flags { get; set; }
    new IEnumerable<byte> Data { get; set; }


    bool OnlineEncryptPacket(IEnumerable<byte> sessionKey, IEnumerable<byte> iv, out IEnumerable<byte> nextIv);

    bool OfflineEncryptPacket(IEnumerable<byte> derivedOfflineKey);
    /// <summary>
    /// This overload takes the raw offline key together with contractor, user and device ids and a
    /// week and year, instead of an already derived key.
    /// </summary>
    bool OfflineEncryptPacket(IEnumerable<byte> offlineKey, IEnumerable<byte> contractorId, IEnumerable<byte> userId, IEnumerable<byte> deviceId, int week, int year);

    bool InstallEncryptPacket(IEnumerable<byte> installationKey);
  }
}
