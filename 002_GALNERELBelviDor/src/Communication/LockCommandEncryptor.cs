/*
 * Prepares lock command packets for sending by encrypting them in place, in online, offline or
 * installation mode, and derives the keys these modes use. Each encrypt method first refuses a
 * null packet, a packet that already carries any encryption flag, or a key that is not
 * DataSizes.KeySize bytes long. It then zero-pads the plaintext to whole crypto blocks with
 * PadLengthToMultiple, passes it to the ICryptoService, writes the result back into the packet and
 * sets the matching flag. The key derivation methods check the exact length of each input and feed
 * the pieces through the service's key chain. Encrypt and derive methods catch exceptions from the
 * service and return false instead.
 */
namespace GALNEREL.BelviDor.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using GALNEREL.BelviDor.Defines;
    using GALNEREL.BelviDor.Services;

    /// <summary>
    /// Adapter for encryption via ICryptoService interface.
    /// </summary>
    public class LockCommandEncryptor : ILockCommandEncryptor
    {
        /// <summary>
        /// All encryption and key derivation goes through this service. It is set once in the
        /// constructor and is never null.
        /// </summary>
        private readonly ICryptoService cryptoService;

        /// <summary>
        /// Shared default instance backed by a new CryptoService, for internal callers that do not
        /// supply a service of their own.
        /// </summary>
        internal static ILockCommandEncryptor Instance { get; } = new LockCommandEncryptor();

        public LockCommandEncryptor()
            : this(new CryptoService())
        {
        }

        public LockCommandEncryptor(ICryptoService cryptoService)
        {
            this.cryptoService = cryptoService ?? throw new ArgumentNullException(nameof(cryptoService));
        }

        /// <inheritdoc/>
        public bool OnlineEncryptPacket(ILockCommandPacket lockCommandPacket, IEnumerable<byte> sessionKey, IEnumerable<byte> iv, out IEnumerable<byte> nextIv)
        {
            // Cleared first so that every early false return leaves nextIv null.
            nextIv = null;

            // Refusing packets that are already flagged keeps a packet from being encrypted twice.
            // The iv is not checked here, so a null iv reaches Encrypt, which throws, and the
            // catch turns that into false.
            if (lockCommandPacket == null
                || this.CheckIfPacketIsEncrypted(lockCommandPacket)
                || sessionKey == null || sessionKey.Count() != DataSizes.KeySize)
            {
                return false;
            }

            try
            {
                // The command byte is prepended so that it is encrypted together with the data.
                // For example, a command plus 5 data bytes is 6 bytes, which is padded with 10
                // zeros to one 16-byte block. The ciphertext replaces Data, while Command keeps
                // its plain value.
                if (lockCommandPacket.Data != null)
                {
                    // Naive padding (zeros).
                    lockCommandPacket.Data = this.cryptoService.Encrypt(sessionKey, iv, PadLengthToMultiple(new byte[] { lockCommandPacket.Command }.Concat(lockCommandPacket.Data), DataSizes.CryptoBlockSize), out nextIv);
                }
                else
                {
                    // Basically the same as above because packet will be always padded to block size.
                    lockCommandPacket.Data = this.cryptoService.Encrypt(sessionKey, iv, PadLengthToMultiple(new[] { lockCommandPacket.Command }, DataSizes.CryptoBlockSize), out nextIv);
                }

                // The flag is set only after Encrypt returned, so an exception leaves both Data
                // and Flags unchanged.
                lockCommandPacket.Flags |= (byte)LockCommandFlags.OnlineEncrypted;

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <inheritdoc/>
        public bool OfflineEncryptPacket(ILockCommandPacket lockCommandPacket, IEnumerable<byte> derivedOfflineKey)
        {
            if (lockCommandPacket == null
                || this.CheckIfPacketIsEncrypted(lockCommandPacket)
                || derivedOfflineKey == null || derivedOfflineKey.Count() != DataSizes.KeySize)
            {
                return false;
            }

            try
            {
                IReadOnlyList<byte> encrypted = null;

                // Unlike online mode, the IV here is a zero-filled block of
                // DataSizes.CryptoBlockSize bytes and no next IV is produced.
                if (lockCommandPacket.Data != null)
                {
                    // Naive padding (zeros).
                    encrypted = this.cryptoService.Encrypt(derivedOfflineKey, new byte[DataSizes.CryptoBlockSize], PadLengthToMultiple(new[] { lockCommandPacket.Command }.Concat(lockCommandPacket.Data), DataSizes.CryptoBlockSize));
                }
                else
                {
                    // Basically the same as above because packet will be always padded to block size.
                    encrypted = this.cryptoService.Encrypt(derivedOfflineKey, new byte[DataSizes.CryptoBlockSize], PadLengthToMultiple(new[] { lockCommandPacket.Command }, DataSizes.CryptoBlockSize));
                }

                // An empty result has no byte left for Command, so it counts as failure.
                if (encrypted == null || encrypted.Count == 0)
                {
                    return false;
                }

                // The whole packet becomes ciphertext: the first encrypted byte replaces Command
                // and the rest become Data. For example, a 16-byte result gives Command plus 15
                // Data bytes.
                lockCommandPacket.Command = encrypted[0];
                lockCommandPacket.Data = new List<byte>(encrypted.Skip(1).Take(encrypted.Count - 1));
                lockCommandPacket.Flags |= (byte)LockCommandFlags.OfflineEncrypted;

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <inheritdoc/>
        public bool InstallEncryptPacket(ILockCommandPacket lockCommandPacket, IEnumerable<byte> installationKey)
        {
            if (lockCommandPacket == null
                || this.CheckIfPacketIsEncrypted(lockCommandPacket)
                || installationKey == null || installationKey.Count() != DataSizes.KeySize)
            {
                return false;
            }

            try
            {
                // Only Data is encrypted in this mode, and Command stays plain. With null Data
                // nothing is encrypted, but the packet is still flagged. Empty Data has length 0,
                // which PadLengthToMultiple leaves unpadded.
                if (lockCommandPacket.Data != null)
                {
                    // Naive padding (zeros).
                    lockCommandPacket.Data = this.cryptoService.Encrypt(installationKey, new byte[DataSizes.CryptoBlockSize], PadLengthToMultiple(lockCommandPacket.Data, DataSizes.CryptoBlockSize));
                }

                lockCommandPacket.Flags |= (byte)LockCommandFlags.InstallEncrypted;

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <inheritdoc/>
        public bool CheckIfPacketIsEncrypted(IReadOnlyLockCommandPacket lockCommandPacket)
        {
            // The assert only fires in debug builds. The encrypt methods check for null before
            // they call here.
            Debug.Assert(lockCommandPacket != null);

            var flags = (LockCommandFlags)lockCommandPacket.Flags;

            // Any one of the three encryption flags is enough for the packet to count as
            // encrypted.
            return
                flags.HasFlag(LockCommandFlags.InstallEncrypted)
                || flags.HasFlag(LockCommandFlags.OfflineEncrypted)
                || flags.HasFlag(LockCommandFlags.OnlineEncrypted);
        }

        /// <summary>
        /// Appends zero bytes until the length is a whole multiple. For example, length 6 with
        /// multiple 16 gives modulo 6, so 10 zeros are appended, while a length of 16 or 0 is
        /// returned as is. A multiple of 0 returns the input before the modulo, so no division by
        /// zero occurs.
        /// </summary>
        private static IEnumerable<byte> PadLengthToMultiple(IEnumerable<byte> dataToPad, int multiple)
        {
            Debug.Assert(dataToPad != null);

            if (multiple == 0)
            {
                return dataToPad;
            }

            var length = dataToPad.Count();
            var modulo = length % multiple;

            if (modulo == 0)
            {
                return dataToPad;
            }

            return dataToPad.Concat(new byte[multiple - modulo]);
        }

        /// <inheritdoc/>
        public bool ComputeDerivedOfflineKey(IEnumerable<byte> offlineKey, IEnumerable<byte> contractorId, IEnumerable<byte> userId, IEnumerable<byte> deviceId, int week, int year, out IReadOnlyList<byte> derivedKey)
        {
            // Offline key, contractor, user and device must be exactly 16, 8, 4 and 6 bytes long.
            // Any mismatch returns false before any crypto runs.
            derivedKey = null;

            if (offlineKey == null || offlineKey.Count() != DataSizes.KeySize)
            {
                return false;
            }

            if (contractorId == null || contractorId.Count() != DataSizes.ContractorIdSize)
            {
                return false;
            }

            if (userId == null || userId.Count() != DataSizes.UserIdSize)
            {
                return false;
            }

            if (deviceId == null || deviceId.Count() != DataSizes.DeviceIdSize)
            {
                return false;
            }

            // The year is split into two bytes, low byte first: 2024 (0x07E8) gives {0xE8, 0x07}.
            // Only the low byte of week is kept, so week 52 gives {0x34}.
            byte[] yearBytes = new byte[] { (byte)(year & 0xFF), (byte)((year >> 8) & 0xFF) };
            byte[] weekBytes = new byte[] { (byte)(week & 0xFF) };

            try
            {
                // Starting from offlineKey with a zero IV, each element is folded into the key in
                // turn: contractor, user, device, year, week. The order is part of the result, so
                // swapping any two steps produces a different key.
                derivedKey = this.cryptoService.DeriveKeyChain(
                    offlineKey,
                    new byte[DataSizes.CryptoBlockSize],
                    contractorId,
                    userId,
                    deviceId,
                    yearBytes,
                    weekBytes);

                return derivedKey != null;
            }
            catch
            {
                return false;
            }
        }

        /// <inheritdoc/>
        public bool ComputeDerivedOfflineKey(IEnumerable<byte> offlineKey, IEnumerable<byte> contractorId, IEnumerable<byte> userId, IEnumerable<byte> pin, IEnumerable<byte> deviceId, uint subElementIndex, int week, int year, out IReadOnlyList<byte> derivedKey)
        {
            derivedKey = null;

            if (offlineKey == null || offlineKey.Count() != DataSizes.KeySize)
            {
                return false;
            }

            if (contractorId == null || contractorId.Count() != DataSizes.ContractorIdSize)
            {
                return false;
            }

            if (userId == null || userId.Count() != DataSizes.UserIdSize)
            {
                return false;
            }

            if (deviceId == null || deviceId.Count() != DataSizes.DeviceIdSize)
            {
                return false;
            }

            // The pin is optional. A null pin is left out of the chain, but a non-null pin must be
            // exactly 8 bytes long.
            if (pin != null && pin.Count() != DataSizes.PinSize)
            {
                return false;
            }

            byte[] yearBytes = new byte[] { (byte)(year & 0xFF), (byte)((year >> 8) & 0xFF) };
            byte[] weekBytes = new byte[] { (byte)(week & 0xFF) };
            // BitConverter uses the host byte order, unlike the fixed low-byte-first year bytes.
            // On a little-endian host, index 1 gives {0x01, 0x00, 0x00, 0x00}.
            byte[] subElementIndexBytes = BitConverter.GetBytes(subElementIndex).ToArray();

            try
            {
                // Without a pin the chain is contractor, user, device, sub-element index, year,
                // week. With a pin, the pin is inserted right after the user id.
                if (pin == null)
                    derivedKey = this.cryptoService.DeriveKeyChain(
                                offlineKey,
                                new byte[DataSizes.CryptoBlockSize],
                                contractorId,
                                userId,
                                deviceId,
                                subElementIndexBytes,
                                yearBytes,
                                weekBytes);
                else
                    derivedKey = this.cryptoService.DeriveKeyChain(
                                offlineKey,
                                new byte[DataSizes.CryptoBlockSize],
                                contractorId,
                                userId,
                                pin,
                                deviceId,
                                subElementIndexBytes,
                                yearBytes,
                                weekBytes);

                return derivedKey != null;
            }
            catch
            {
                return false;
            }
        }

        /// <inheritdoc/>
        public bool ComputeOnlineSessionKey(IEnumerable<byte> onlineKey, IEnumerable<byte> ownNonce, IEnumerable<byte> lockNonce, out IReadOnlyList<byte> sessionKey)
        {
            // Both nonces must be DataSizes.NonceSize (16) bytes long.
            sessionKey = null;

            if (onlineKey == null || onlineKey.Count() != DataSizes.KeySize)
            {
                return false;
            }

            if (ownNonce == null || ownNonce.Count() != DataSizes.NonceSize)
            {
                return false;
            }

            if (lockNonce == null || lockNonce.Count() != DataSizes.NonceSize)
            {
                return false;
            }

            try
            {
                // The lock nonce comes before the own nonce, giving 32 bytes. DeriveKey hashes
                // these, folds them to 16 bytes and encrypts the result with onlineKey under a
                // zero IV. Swapping the nonces changes the session key.
                sessionKey = this.cryptoService.DeriveKey(onlineKey, new byte[DataSizes.CryptoBlockSize], lockNonce.Concat(ownNonce));

                return sessionKey != null;
            }
            catch
            {
                return false;
            }
        }
    }
}
