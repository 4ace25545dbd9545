/*
 * Outcome of one sent command: a success flag, an error code, any exception and the raw bytes
 * received.
 */
using System;
using System.Collections.Generic;



namespace GALNEREL.BelviDor.Communication
{
  public interface ILockCommandResponse
  {
    bool Successful { get; }

    LockCommandError Error { get; }
    Exception Exception { get; }

    IReadOnlyList<byte> ReceivedData { get; }
  }
}
