// Stand-in for a door lock (one access control unit of the seed): it keeps its keys and state and
// answers the protocol commands of 002 from them.
namespace BelviDorLock
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using GALNEREL.BelviDor.Communication;
    using GALNEREL.BelviDor.Defines;
    using GALNEREL.BelviDor.Services;

    /// <summary>
    /// One access control unit: its state and keys from the seed.
    /// </summary>
    public class LockDevice
    {
        private readonly byte[] systemId;
        private readonly byte[] installationKey;
        private readonly byte[] offlineKey;
        private readonly byte[] onlineKey;
        private readonly CryptoService cryptoService = new CryptoService();
        private readonly LockCommandEncryptor encryptor = new LockCommandEncryptor();
        private readonly UtcIso8601DateTimeService dateTimeService = new UtcIso8601DateTimeService();

        internal LockDevice(string name, byte[] systemId, byte[] installationKey, byte[] offlineKey, byte[] onlineKey, short rssi)
        {
            Name = name;
            this.systemId = systemId;
            this.installationKey = installationKey;
            this.offlineKey = offlineKey;
            this.onlineKey = onlineKey;
            Rssi = rssi;

            // The first six bytes of the system id read as one number serve as the device's address.
            BluetoothAddress = systemId.Take(DataSizes.MacAddressSize).Aggregate(0UL, (address, b) => (address << 8) | b);
        }

        public byte[] SystemId => (byte[])systemId.Clone();

        public ulong BluetoothAddress { get; }

        public short Rssi { get; }

        public bool IsOpen { get; }

        public bool IsUnlocked { get; private set; }

        internal string Name { get; }

        /// <summary>
        /// Answers one command packet; session holds what the lock keeps for the current connection.
        /// </summary>
        internal ILockCommandResponse Answer(IReadOnlyLockCommandPacket packet, Session session)
        {
            try
            {
                lock (this)
                {
                    var data = packet.Data?.ToArray() ?? new byte[0];
                    var flags = (LockCommandFlags)packet.Flags;

                    if (flags.HasFlag(LockCommandFlags.OfflineEncrypted))
                    {
                        return Unlock(new[] { packet.Command }.Concat(data).ToArray(), session);
                    }

                    switch ((LockCommand)packet.Command)
                    {
                        case LockCommand.GetState when flags == LockCommandFlags.None:
                            return Success(new[] { GetStateByte() }.Concat(systemId).ToArray());

                        case LockCommand.RequestNonce when flags == LockCommandFlags.None:
                            session.LockNonce = cryptoService.GetRandomBytes(DataSizes.NonceSize).ToArray();
                            return Success(session.LockNonce);

                        case LockCommand.VerifyNonce when flags == LockCommandFlags.None:
                            return VerifyNonce(data, session);

                        case LockCommand.SetOfflineParameters when flags == LockCommandFlags.InstallEncrypted:
                            var parameters = cryptoService.Decrypt(installationKey, new byte[DataSizes.CryptoBlockSize], data).ToArray();
                            if (parameters.Length < DataSizes.ContractorIdSize + DataSizes.UserIdSize + DataSizes.DeviceIdSize)
                            {
                                return Failure();
                            }

                            session.ContractorId = parameters.Take(DataSizes.ContractorIdSize).ToArray();
                            session.UserId = parameters.Skip(DataSizes.ContractorIdSize).Take(DataSizes.UserIdSize).ToArray();
                            session.DeviceId = parameters.Skip(DataSizes.ContractorIdSize + DataSizes.UserIdSize).Take(DataSizes.DeviceIdSize).ToArray();
                            return Success(new byte[0]);

                        case LockCommand.GetModuleInfo when flags == LockCommandFlags.None:
                            var typeName = Encoding.ASCII.GetBytes("BelviDor");
                            return Success(LittleEndianBitConverter.GetBytes(0u)
                                .Concat(LittleEndianBitConverter.GetBytes(1u))
                                .Concat(LittleEndianBitConverter.GetBytes((uint)typeName.Length))
                                .Concat(typeName)
                                .ToArray());

                        default:
                            return Failure();
                    }
                }
            }
            catch (Exception)
            {
                return Failure();
            }
        }

        private ILockCommandResponse Unlock(byte[] encrypted, Session session)
        {
            if (session.ContractorId == null
                || !encryptor.ComputeDerivedOfflineKey(offlineKey, session.ContractorId, session.UserId, session.DeviceId, dateTimeService.CurrentWeekNumber, dateTimeService.CurrentYear, out var derivedKey))
            {
                return Failure();
            }

            // [Command, usage count (4), chip id (8), signature (16), timestamp (8)], zero padded.
            var plain = cryptoService.Decrypt(derivedKey, new byte[DataSizes.CryptoBlockSize], encrypted);
            if (plain.Count < 5 + DataSizes.ChipIdSize
                || plain[0] != (byte)LockCommand.Unlock
                || !plain.Skip(5).Take(DataSizes.ChipIdSize).SequenceEqual(systemId))
            {
                return Failure();
            }

            IsUnlocked = true;
            return Success(new byte[0]);
        }

        private ILockCommandResponse VerifyNonce(byte[] data, Session session)
        {
            // Data is the online-key encryption of the scrambled lock nonce followed by the app's nonce.
            var plain = cryptoService.Decrypt(onlineKey, new byte[DataSizes.CryptoBlockSize], data);
            var expected = session.LockNonce == null ? null : cryptoService.ScrambleBytes(session.LockNonce);
            session.LockNonce = null;

            if (expected == null || plain.Count < 2 * DataSizes.NonceSize || !plain.Take(DataSizes.NonceSize).SequenceEqual(expected))
            {
                return Failure();
            }

            return Success(cryptoService.GetRandomBytes(DataSizes.NonceSize).ToArray());
        }

        private byte GetStateByte()
        {
            return (byte)((IsOpen ? 0b00000001 : 0)
                | (IsUnlocked ? 0b00000010 : 0)
                | (installationKey != null ? 0b00010000 : 0)
                | (onlineKey != null ? 0b01000000 : 0)
                | (offlineKey != null ? 0b10000000 : 0));
        }

        private static ILockCommandResponse Success(byte[] data)
        {
            return new LockCommandResponse(true, data);
        }

        private static ILockCommandResponse Failure()
        {
            return new LockCommandResponse(false, null, LockCommandError.ErrorResponse);
        }

        /// <summary>
        /// What the lock keeps for one connection: the nonce it handed out and the offline parameters.
        /// </summary>
        internal class Session
        {
            public byte[] LockNonce { get; set; }

            public byte[] ContractorId { get; set; }

            public byte[] UserId { get; set; }

            public byte[] DeviceId { get; set; }
        }
    }
}
