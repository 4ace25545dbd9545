/*
 * Builds command packets for a lock: each Create method checks its inputs against the sizes in
 * DataSizes, then puts them into a LockCommandPacket with a fixed command byte and a data payload
 * joined in a fixed field order. Most methods need no state. The unlock methods read the shared
 * date-time service only when no timestamp is passed, and nonce verification needs the shared
 * crypto service. Either service can be null when the two-argument constructor is used, and only
 * the method that needs it throws. A wrong-sized or null required input always throws
 * ArgumentException naming that parameter, before any packet is built.
 */
namespace GALNEREL.BelviDor.Communication
{
    #region Usings

    using GALNEREL.BelviDor.Defines;
    using GALNEREL.BelviDor.Services;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    #endregion

    /// <summary>
    /// The factory holds no state between calls apart from the two injected services, so one
    /// instance can build any number of packets in any order.
    /// </summary>
    public class LockCommandPacketFactory : ILockCommandPacketFactory
    {
        #region Fields

        /// <summary>
        /// Used only by CreateVerifyNonceCommand to scramble and encrypt the nonce payload.
        /// </summary>
        private readonly ICryptoService cryptoService;

        /// <summary>
        /// Read only by the two CreateUnlockCommand overloads, when the caller leaves out the
        /// timestamp.
        /// </summary>
        private readonly IDateTimeService dateTimeService;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Wires in the concrete CryptoService and UtcIso8601DateTimeService, so every method works
        /// without setup.
        /// </summary>
        public LockCommandPacketFactory()
            : this(new CryptoService(), new UtcIso8601DateTimeService())
        {
        }

        /// <summary>
        /// Stores whatever is passed, null included; the methods that need a service check it
        /// themselves.
        /// </summary>
        public LockCommandPacketFactory(ICryptoService cryptoService, IDateTimeService dateTimeService)
        {
            this.cryptoService = cryptoService;
            this.dateTimeService = dateTimeService;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Payload is online key, offline key, chip id and then eight zero bytes, in that order.
        /// </summary>
        public ILockCommandPacket CreateConfigureCommand(
            IEnumerable<byte> chipId,
            IEnumerable<byte> onlineKey,
            IEnumerable<byte> offlineKey)
        {
            if (chipId == null || chipId.Count() != DataSizes.ChipIdSize)
            {
                throw new ArgumentException("Invalid parameter size.", "chipId");
            }

            if (onlineKey == null || onlineKey.Count() != DataSizes.KeySize)
            {
                throw new ArgumentException("Invalid parameter size.", "onlineKey");
            }

            if (offlineKey == null || offlineKey.Count() != DataSizes.KeySize)
            {
                throw new ArgumentException("Invalid parameter size.", "offlineKey");
            }

            return new LockCommandPacket
            {
                Command = 0x02,
                Data =
                    onlineKey.Concat(offlineKey).Concat(chipId).Concat(new byte[8])
            };
        }

        /// <summary>
        /// Payload is the installation key, then the chip id, then seven zero bytes.
        /// </summary>
        public ILockCommandPacket CreateDisposeCommand(IEnumerable<byte> installationKey, IEnumerable<byte> chipId)
        {
            if (installationKey == null || installationKey.Count() != DataSizes.KeySize)
            {
                throw new ArgumentException("Invalid parameter size.", "installationKey");
            }

            if (chipId == null || chipId.Count() != DataSizes.ChipIdSize)
            {
                throw new ArgumentException("Invalid parameter size.", "chipId");
            }

            return new LockCommandPacket { Command = 0x03, Data = installationKey.Concat(chipId).Concat(new byte[7]) };
        }

        /// <summary>
        /// Carries only the command byte; the packet's Data is left unset.
        /// </summary>
        public ILockCommandPacket CreateGetStateCommand()
        {
            return new LockCommandPacket { Command = 0x0a };
        }

        /// <summary>
        /// Same shape as the state request but with its own command byte and no payload.
        /// </summary>
        public ILockCommandPacket CreateGetExtendedStateCommand()
        {
            return new LockCommandPacket { Command = 0x2C };
        }

        /// <summary>
        /// The MAC address is written in reverse byte order after the key, so a MAC given as
        /// 01-02-03-… is written as …-03-02-01.
        /// </summary>
        public ILockCommandPacket CreateProduceCommand(IEnumerable<byte> installationKey, IEnumerable<byte> macAddress)
        {
            if (installationKey == null || installationKey.Count() != DataSizes.KeySize)
            {
                throw new ArgumentException("Invalid parameter size.", "installationKey");
            }

            if (macAddress == null || macAddress.Count() != DataSizes.MacAddressSize)
            {
                throw new ArgumentException("Invalid parameter size.", "macAddress");
            }

            return new LockCommandPacket { Command = 0x01, Data = installationKey.Concat(macAddress.Reverse()) };
        }

        /// <summary>
        /// No payload is set; the nonce this asks for is later passed back to
        /// CreateVerifyNonceCommand as lockNonce.
        /// </summary>
        public ILockCommandPacket CreateRequestNonceCommand()
        {
            return new LockCommandPacket { Command = 0x04 };
        }

        public ILockCommandPacket CreateResetCommand()
        {
            // Unlike the other no-argument commands, this one sends eight zero bytes as its
            // payload.
            return new LockCommandPacket { Command = 0x0f, Data = new byte[8] };
        }

        /// <summary>
        /// Payload is contractor id, user id and device id, joined with no separators.
        /// </summary>
        public ILockCommandPacket CreateSetOfflineParametersCommand(
            IEnumerable<byte> contractorId,
            IEnumerable<byte> userId,
            IEnumerable<byte> deviceId)
        {
            if (contractorId == null || contractorId.Count() != DataSizes.ContractorIdSize)
            {
                throw new ArgumentException("Invalid parameter size.", "contractorId");
            }

            if (userId == null || userId.Count() != DataSizes.UserIdSize)
            {
                throw new ArgumentException("Invalid parameter size.", "userId");
            }

            if (deviceId == null || deviceId.Count() != DataSizes.DeviceIdSize)
            {
                throw new ArgumentException("Invalid parameter size.", "deviceId");
            }

            return new LockCommandPacket { Command = 0x0B, Data = contractorId.Concat(userId).Concat(deviceId) };
        }

        /// <summary>
        /// Uses the same command byte as the three-field overload but appends a PIN and a four-byte
        /// sub-element index after the ids.
        /// </summary>
        public ILockCommandPacket CreateSetOfflineParametersCommand(
            IEnumerable<byte> contractorId,
            IEnumerable<byte> userId,
            IEnumerable<byte> deviceId,
            uint subElementIndex,
            IEnumerable<byte> pin = null)
        {
            // A null PIN becomes zero bytes of PinSize length, so leaving it out never throws;
            // only a non-null PIN of the wrong length does.
            pin = pin ?? new byte[DataSizes.PinSize];

            if (contractorId == null || contractorId.Count() != DataSizes.ContractorIdSize)
            {
                throw new ArgumentException("Invalid parameter size.", "contractorId");
            }

            if (userId == null || userId.Count() != DataSizes.UserIdSize)
            {
                throw new ArgumentException("Invalid parameter size.", "userId");
            }

            if (deviceId == null || deviceId.Count() != DataSizes.DeviceIdSize)
            {
                throw new ArgumentException("Invalid parameter size.", "deviceId");
            }

            if (pin.Count() != DataSizes.PinSize)
            {
                throw new ArgumentException("Invalid parameter size.", "pin");
            }

            // BitConverter writes subElementIndex in the platform's byte order; the other
            // multi-byte fields in this class are split by hand, low byte first.
            return new LockCommandPacket
            {
                Command = 0x0B,
                Data = contractorId.Concat(userId).Concat(deviceId).Concat(pin).Concat(BitConverter.GetBytes(subElementIndex))
            };
        }

        /// <summary>
        /// Payload is four usage-count bytes, then the chip id, then the signature, then eight
        /// timestamp bytes.
        /// </summary>
        public ILockCommandPacket CreateUnlockCommand(
            IEnumerable<byte> chipId,
            long? timestamp = null,
            IEnumerable<byte> signature = null,
            ushort maxUsageCount = 0)
        {
            // A missing signature becomes OpenLockSignatureSize zero bytes, so it passes the
            // length check below.
            signature = signature ?? new byte[DataSizes.OpenLockSignatureSize];

            if (chipId == null || chipId.Count() != DataSizes.ChipIdSize)
            {
                throw new ArgumentException("Invalid parameter size.", "chipId");
            }

            if (signature.Count() != DataSizes.OpenLockSignatureSize)
            {
                throw new ArgumentException("Invalid parameter size.", "signature");
            }

            // The date-time service is only needed here; a caller that always passes a timestamp
            // can build the factory without it.
            if (timestamp == null)
            {
                if (this.dateTimeService == null)
                {
                    throw new NullReferenceException(
                        "dateTimeService has to be set to use the function without specifying a timestamp.");
                }

                // The timestamp becomes the service's current value minus 60000.
                timestamp = this.dateTimeService.CurrentUnixTimestamp - 60000;
            }


            // The count is split low byte first. Because maxUsageCount is a ushort, its third and
            // fourth bytes are always zero; 300 (0x012C) gives 2C 01 00 00. The timestamp is split
            // the same way into eight bytes, lowest first.
            return new LockCommandPacket
            {
                Command = 0x06,
                Data = new byte[]
                           {
                               (byte)(maxUsageCount & 0xFF),
                               (byte)((maxUsageCount >> 8) & 0xFF),
                               (byte)((maxUsageCount >> 16) & 0xFF),
                               (byte)((maxUsageCount >> 24) & 0xFF)
                           }.Concat(chipId)
                           .Concat(signature)
                           .Concat(
                               new byte[]
                                   {
                                       (byte)(timestamp.Value & 0xFF),
                                       (byte)((timestamp.Value >> 8) & 0xFF),
                                       (byte)((timestamp.Value >> 16) & 0xFF),
                                       (byte)((timestamp.Value >> 24) & 0xFF),
                                       (byte)((timestamp.Value >> 32) & 0xFF),
                                       (byte)((timestamp.Value >> 40) & 0xFF),
                                       (byte)((timestamp.Value >> 48) & 0xFF),
                                       (byte)((timestamp.Value >> 56) & 0xFF)
                                   })
            };
        }

        /// <summary>
        /// Same layout and defaults as the overload above, with a different command byte and the
        /// sub-element index added at the end.
        /// </summary>
        public ILockCommandPacket CreateUnlockCommand(
            IEnumerable<byte> chipId,
            uint subElementIndex,
            long? timestamp = null,
            IEnumerable<byte> signature = null,
            ushort maxUsageCount = 0)
        {
            signature = signature ?? new byte[DataSizes.OpenLockSignatureSize];

            if (chipId == null || chipId.Count() != DataSizes.ChipIdSize)
            {
                throw new ArgumentException("Invalid parameter size.", "chipId");
            }

            if (signature.Count() != DataSizes.OpenLockSignatureSize)
            {
                throw new ArgumentException("Invalid parameter size.", "signature");
            }

            if (timestamp == null)
            {
                if (this.dateTimeService == null)
                {
                    throw new NullReferenceException(
                        "dateTimeService has to be set to use the function without specifying a timestamp.");
                }

                timestamp = this.dateTimeService.CurrentUnixTimestamp - 60000;
            }

            // The index comes last, after the eight timestamp bytes, in BitConverter's platform
            // byte order.
            return new LockCommandPacket
            {
                Command = 0x26,
                Data = new byte[]
                           {
                               (byte)(maxUsageCount & 0xFF),
                               (byte)((maxUsageCount >> 8) & 0xFF),
                               (byte)((maxUsageCount >> 16) & 0xFF),
                               (byte)((maxUsageCount >> 24) & 0xFF)
                           }.Concat(chipId)
                           .Concat(signature)
                           .Concat(
                               new byte[]
                                   {
                                       (byte)(timestamp.Value & 0xFF),
                                       (byte)((timestamp.Value >> 8) & 0xFF),
                                       (byte)((timestamp.Value >> 16) & 0xFF),
                                       (byte)((timestamp.Value >> 24) & 0xFF),
                                       (byte)((timestamp.Value >> 32) & 0xFF),
                                       (byte)((timestamp.Value >> 40) & 0xFF),
                                       (byte)((timestamp.Value >> 48) & 0xFF),
                                       (byte)((timestamp.Value >> 56) & 0xFF)
                                   }).Concat(BitConverter.GetBytes(subElementIndex))
            };
        }

        /// <summary>
        /// All three inputs must have the exact sizes before the crypto service is checked, so a
        /// wrong size is reported even when no service is set.
        /// </summary>
        public ILockCommandPacket CreateVerifyNonceCommand(
            IEnumerable<byte> ownNonce,
            IEnumerable<byte> lockNonce,
            IEnumerable<byte> onlineKey)
        {
            if (ownNonce == null || ownNonce.Count() != DataSizes.NonceSize)
            {
                throw new ArgumentException("Invalid parameter size.", "ownNonce");
            }

            if (lockNonce == null || lockNonce.Count() != DataSizes.NonceSize)
            {
                throw new ArgumentException("Invalid parameter size.", "lockNonce");
            }

            if (onlineKey == null || onlineKey.Count() != DataSizes.KeySize)
            {
                throw new ArgumentException("Invalid parameter size.", "onlineKey");
            }

            // Only this method uses the crypto service; it is checked at call time, not when the
            // factory is built.
            if (this.cryptoService == null)
            {
                throw new NullReferenceException("Function can not be used if a crypto service was not set.");
            }

            // The lock's nonce goes through ScrambleBytes and is followed by the caller's own
            // nonce. The result is encrypted with the online key, using a zeroed buffer of
            // CryptoBlockSize as the second argument. The encrypted bytes are the whole payload.
            return new LockCommandPacket
            {
                Command = 0x05,
                Data =
                    this.cryptoService.Encrypt(
                        onlineKey,
                        new byte[DataSizes.CryptoBlockSize],
                        this.cryptoService.ScrambleBytes(lockNonce).Concat(ownNonce))
            };
        }

        /// <summary>
        /// Each packet carries exactly UpdateDataSize bytes of data at the given offset.
        /// </summary>
        public ILockCommandPacket CreateWriteUpdateDataCommand(uint offset, IEnumerable<byte> data)
        {
            // Data longer than UpdateDataSize is rejected, not split, so the caller must cut the
            // data into chunks.
            if (data == null || data.Count() > DataSizes.UpdateDataSize)
            {
                throw new ArgumentException("Invalid parameter size.", "data");
            }

            // Short data is padded with 0xFF up to UpdateDataSize; with data three bytes short,
            // three 0xFF bytes are added. Empty data becomes a block of all 0xFF.
            if (data.Count() < DataSizes.UpdateDataSize)
            {
                var fillArray = new byte[DataSizes.UpdateDataSize - data.Count()];
                for (var i = 0; i < fillArray.Length; i++)
                {
                    fillArray[i] = 0xFF;
                }

                data = data.Concat(fillArray);
            }

            // Payload is eight zero bytes, then the offset low byte first, then the padded data;
            // offset 0x12345 is written as 45 23 01 00.
            return new LockCommandPacket
            {
                Command = 0x0D,
                Data = new byte[8].Concat(new byte[]
                                              {
                                                  (byte)(offset & 0xFF),
                                                  (byte)((offset >> 8) & 0xFF),
                                                  (byte)((offset >> 16) & 0xFF),
                                                  (byte)((offset >> 24) & 0xFF)
                                              }).Concat(data)
            };
        }

        /// <summary>
        /// The payload is the single module id byte.
        /// </summary>
        public ILockCommandPacket CreateGetModuleInfoCommand(byte moduleId)
        {
            return new LockCommandPacket { Command = 0x27, Data = new[] { moduleId } };
        }

        /// <summary>
        /// Same one-byte layout as the module info request, with a different command byte.
        /// </summary>
        public ILockCommandPacket CreateUpdateModuleCommand(byte moduleId)
        {
            return new LockCommandPacket { Command = 0x28, Data = new[] { moduleId } };
        }

        /// <summary>
        /// Payload is the 16 GUID bytes, then the port, then the hostname. The hostname has no
        /// length prefix or terminator, so it runs to the end of the payload.
        /// </summary>
        public ILockCommandPacket CreateSetOnlineParametersCommand(Guid organisationGuid, string hostname, ushort port)
        {
            // ToByteArray stores the GUID's first three fields low byte first. A null or empty
            // hostname adds no bytes, and ASCII encoding turns each non-ASCII character into '?'.
            return new LockCommandPacket
            {
                Command = 0x29, // 41 decimal
                Data =
                    organisationGuid.ToByteArray()
                        .Concat(LittleEndianBitConverter.GetBytes(port))
                        .Concat(string.IsNullOrEmpty(hostname) ? new byte[] { } : Encoding.ASCII.GetBytes(hostname))
            };
        }
        #endregion
    }
}
