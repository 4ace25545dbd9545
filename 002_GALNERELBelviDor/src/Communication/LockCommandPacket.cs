namespace GALNEREL.BelviDor.Communication
{
    using System.Collections.Generic;

    /// <summary>
    ///     Lock command packet that represents a command packet sent to the lock.
    /// </summary>
    public class LockCommandPacket : ILockCommandPacket, IReadOnlyLockCommandPacket
    {
        /// <summary>
        /// Command, Flags and Data stay writable so the encryptor can rewrite them in place; a
        /// packet is built unencrypted and then passed to one of the encrypt methods.
        /// </summary>
        public byte Command { get; set; }

        public byte Flags { get; set; }

        public IEnumerable<byte> Data { get; set; }

        /// <summary>
        /// The read-only interface exposes the same values without setters, so code holding only
        /// IReadOnlyLockCommandPacket cannot change a packet before or after encryption.
        /// </summary>
        byte IReadOnlyLockCommandPacket.Command => Command;

        byte IReadOnlyLockCommandPacket.Flags => Flags;

        IEnumerable<byte> IReadOnlyLockCommandPacket.Data => Data;

        /// <summary>
        ///     Gets a value indicating whether this instance is encrypted.
        /// </summary> 
        /// <value>
        ///     <c>true</c> if this instance is encrypted; otherwise, <c>false</c>.
        /// </value>
        public bool IsEncrypted => LockCommandEncryptor.Instance.CheckIfPacketIsEncrypted(this);

        /// <summary>
        ///     Online-encrypts the lock command packet. Does nothing when already encrypted.
        /// </summary>
        /// <param name="sessionKey">
        ///     Session key.
        /// </param>
        /// <param name="iv">
        ///     Current IV.
        /// </param>
        /// <param name="nextIv">
        ///     Next IV that has to be used for the following packet sent to the lock.
        /// </param>
        /// <returns>
        ///     Returns true upon success, false otherwise.
        /// </returns>
        public bool OnlineEncryptPacket(IEnumerable<byte> sessionKey, IEnumerable<byte> iv, out IEnumerable<byte> nextIv)
        {
            // The caller must keep nextIv and pass it as iv for the following packet; reusing the
            // old IV for a later packet breaks the sequence the lock expects.
            return LockCommandEncryptor.Instance.OnlineEncryptPacket(this, sessionKey, iv, out nextIv);
        }

        /// <summary>
        ///     Encrypts the lock command packet using offline encryption.
        /// </summary>
        /// <param name="derivedOfflineKey">
        ///     Key that has been derived for the given parameters.
        /// </param>
        /// <returns>
        ///     Returns true upon success, false otherwise.
        /// </returns>
        public bool OfflineEncryptPacket(IEnumerable<byte> derivedOfflineKey)
        {
            // The key must already be derived for this contractor, user, device, week and year; a
            // raw keystore key here is not derived again.
            return LockCommandEncryptor.Instance.OfflineEncryptPacket(this, derivedOfflineKey);
        }

        /// <summary>
        ///     Encrypts the lock command packet using offline encryption.
        /// </summary>
        /// <param name="offlineKey">
        ///     Key that corresponds to the keystore id.
        /// </param>
        /// <returns>
        ///     Returns true upon success, false otherwise.
        /// </returns>
        public bool OfflineEncryptPacket(
            IEnumerable<byte> offlineKey, IEnumerable<byte> contractorId, IEnumerable<byte> userId, IEnumerable<byte> deviceId, int week, int year)
        {
            // Derivation runs first and encryption only if it succeeds; a failed derivation
            // returns false and leaves the packet untouched.
            return LockCommandEncryptor.Instance.ComputeDerivedOfflineKey(offlineKey, contractorId, userId, deviceId, week, year, out var derivedOfflineKey)
                   && OfflineEncryptPacket(derivedOfflineKey);
        }

        /// <summary>
        ///     Encrypts the lock command packet using install-encryption.
        /// </summary>
        /// <param name="installationKey">
        ///     System-wide installation key.
        /// </param>
        /// <returns>
        ///     Returns true upon success, false otherwise.
        /// </returns>
        public bool InstallEncryptPacket(IEnumerable<byte> installationKey)
        {
            // The same installation key serves every lock in the system, so this mode holds no
            // per-lock or per-session secret.
            return LockCommandEncryptor.Instance.InstallEncryptPacket(this, installationKey);
        }
    }
}
