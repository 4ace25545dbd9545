namespace GALNEREL.BelviDor.Communication
{
    using System.Collections.Generic;

    /// <summary>
    ///     Encrypts lock command packets.
    /// </summary>
    public interface ILockCommandEncryptor
    {
        /// <summary>
        ///     Calculates a key used for subelement-encryption.
        /// </summary>
        /// <param name="offlineKey">The key corresponding to the keystore id.</param>
        /// <param name="contractorId">The contractor id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="week">The calendar week.</param>
        /// <param name="year">The year.</param>
        /// <param name="derivedKey">Target to write the one-time use key to.</param>
        bool ComputeDerivedOfflineKey(
            IEnumerable<byte> offlineKey, IEnumerable<byte> contractorId, IEnumerable<byte> userId, IEnumerable<byte> deviceId, int week, int year, out IReadOnlyList<byte> derivedKey);

        /// <summary>
        ///     Calculates a key used for subelement-encryption.
        /// </summary>
        /// <param name="offlineKey">The key corresponding to the keystore id.</param>
        /// <param name="contractorId">The contractor id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="pin">The user's pin.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="subElementIndex">The subelement index.</param>
        /// <param name="week">The calendar week.</param>
        /// <param name="year">The year.</param>
        /// <param name="derivedKey">Target to write the one-time use key to.</param>
        bool ComputeDerivedOfflineKey(
            IEnumerable<byte> offlineKey,
            IEnumerable<byte> contractorId,
            IEnumerable<byte> userId,
            IEnumerable<byte> pin,
            IEnumerable<byte> deviceId,
            uint subElementIndex,
            int week,
            int year,
            out IReadOnlyList<byte> derivedKey);

        /// <summary>
        ///     Computes the online session key.
        /// </summary>
        /// <param name="onlineKey">The online key.</param>
        /// <param name="ownNonce">The link device's nonce.</param>
        /// <param name="lockNonce">The lock's nonce.</param>
        /// <param name="sessionKey">Output session key.</param>
        bool ComputeOnlineSessionKey(IEnumerable<byte> onlineKey, IEnumerable<byte> ownNonce, IEnumerable<byte> lockNonce, out IReadOnlyList<byte> sessionKey);

        /// <summary>
        ///     Applies install-encryption to a lock command packet.
        /// </summary>
        /// <param name="lockCommandPacket">The already ready-to-send, but not yet encrypted lock command packet.</param>
        /// <param name="installationKey">A system-wide installation key.</param>
        bool InstallEncryptPacket(ILockCommandPacket lockCommandPacket, IEnumerable<byte> installationKey);

        /// <summary>
        ///     Applies offline-encryption to a lock command packet.
        /// </summary>
        /// <param name="lockCommandPacket">The already ready-to-send, but not yet encrypted lock command packet.</param>
        /// <param name="derivedOfflineKey">The derived offline encryption key.</param>
        bool OfflineEncryptPacket(ILockCommandPacket lockCommandPacket, IEnumerable<byte> derivedOfflineKey);

        /// <summary>
        ///     Applies online-encryption to a lock command packet.
        /// </summary>
        /// <param name="lockCommandPacket">The already ready-to-send, but not yet encrypted lock command packet.</param>
        /// <param name="sessionKey">The session key.</param>
        /// <param name="iv">The IV to use, regenerate with GalnerelCounter for each packet.</param>
        /// <param name="nextIv">Output: The IV that has to be used in the next packet sent to the lock.</param>
        bool OnlineEncryptPacket(ILockCommandPacket lockCommandPacket, IEnumerable<byte> sessionKey, IEnumerable<byte> iv, out IEnumerable<byte> nextIv);

        /// <summary>
        ///     Determines whether given packet is encrypted.
        /// </summary>
        bool CheckIfPacketIsEncrypted(IReadOnlyLockCommandPacket lockCommandPacket);
    }
}
