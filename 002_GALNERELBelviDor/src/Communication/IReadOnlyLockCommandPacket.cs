/*
 * Read-only view of a command packet: command byte, flag byte, payload bytes and whether it is
 * encrypted.
 */
using System.Collections.Generic;



namespace GALNEREL.BelviDor.Communication
{
  public interface IReadOnlyLockCommandPacket
  {
    byte Command { get; }
    byte Flags { get; }
    IEnumerable<byte> Data { get; }

    bool IsEncrypted { get; }
  }
}
