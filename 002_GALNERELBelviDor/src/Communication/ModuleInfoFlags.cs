/*
 * Bit flags in a 32-bit module info value, using only the four lowest bits: 0x1, 0x2, 0x4 and 0x8.
 */
using System;


namespace GALNEREL.BelviDor.Communication
{
  [Flags]
  public enum ModuleInfoFlags : uint
  {
    RequiresResetAfterUpdate = 1 << 0,
    RequiresUpdateCommandAfterTransfer = 1 << 1,
    IsUpdating = 1 << 2,
    CannotBeUpdated = 1 << 3
  }
}
