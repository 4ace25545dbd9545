/*
 * Builds one ILockCommandPacket for each lock operation, from state and module info queries to
 * nonce exchange, unlocking, production, configuration, disposal and update steps. The packets it
 * returns match ILockCommunicationInterface.SendCommandAsync, which takes their read-only view.
 */
using System;
using System.Collections.Generic;


namespace GALNEREL.BelviDor.Communication
{
  public interface ILockCommandPacketFactory
  {
    ILockCommandPacket CreateGetStateCommand();
    ILockCommandPacket CreateGetExtendedStateCommand();

    ILockCommandPacket CreateSetOfflineParametersCommand(IEnumerable<byte> contractorId, IEnumerable<byte> userId, IEnumerable<byte> deviceId);
    /// <summary>
    /// Adds a sub-element index and an optional pin, which defaults to null.
    /// </summary>
    ILockCommandPacket CreateSetOfflineParametersCommand(IEnumerable<byte> contractorId, IEnumerable<byte> userId, IEnumerable<byte> deviceId, uint subElementIndex, IEnumerable<byte> pin = null);

    ILockCommandPacket CreateRequestNonceCommand();
    ILockCommandPacket CreateVerifyNonceCommand(IEnumerable<byte> ownNonce, IEnumerable<byte> lockNonce, IEnumerable<byte> onlineKe);

    /// <summary>
    /// Timestamp, signature and maxUsageCount are optional, so a call with only a chip id gets a
    /// null timestamp, a null signature and a usage count of zero.
    /// </summary>
    ILockCommandPacket CreateUnlockCommand(IEnumerable<byte> chipId, long? timestamp = default, IEnumerable<byte> signature = null, ushort maxUsageCount = 0);
    ILockCommandPacket CreateUnlockCommand(IEnumerable<byte> chipId, uint subElementIndex, long? timestamp = default, IEnumerable<byte> signature = null, ushort maxUsageCount = 0);

    ILockCommandPacket CreateProduceCommand(IEnumerable<byte> installationKey, IEnumerable<byte> macAddress);

    ILockCommandPacket CreateConfigureCommand(IEnumerable<byte> chipId, IEnumerable<byte> onlineKey, IEnumerable<byte> offlineKey);

    ILockCommandPacket CreateDisposeCommand(IEnumerable<byte> installationKey, IEnumerable<byte> chipId);

    ILockCommandPacket CreateWriteUpdateDataCommand(uint offset, IEnumerable<byte> data);
    ILockCommandPacket CreateResetCommand();

    ILockCommandPacket CreateGetModuleInfoCommand(byte moduleId);
    ILockCommandPacket CreateUpdateModuleCommand(byte moduleId);

    /// <summary>
    /// The port is an unsigned 16-bit value, covering 0 to 65535.
    /// </summary>
    ILockCommandPacket CreateSetOnlineParametersCommand(Guid organisationGuid, string hostname, UInt16 port);
  }
}
