/*
 * Status bits in the high nibble of a byte; 0xA0, for example, is Busy plus Error.
 */
using System;



namespace GALNEREL.BelviDor.Communication
{
  [Flags]
  public enum LockStatuses : byte
  {
    Busy = 1 << 7,
    Blocked = 1 << 6,
    Error = 1 << 5,
    More = 1 << 4
  }
}
