namespace GALNEREL.BelviDor.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Discovered device information.
    /// </summary>
    public class BleDeviceInformation
    {
        /// <summary>
        /// Holds either the caller's own array or a private copy; see the constructor.
        /// </summary>
        private readonly byte[] serialNumber;

        /// <summary>
        /// Initializes a new instance of the <see cref="BleDeviceInformation" /> class.
        /// </summary>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="rawSignalStrengthInDBm">The RSSI.</param>
        /// <param name="timestamp">The timestamp of the measurement.</param>
        /// <param name="isPassive">Reads <see cref="BleGattIdentifiers.statusCharacteristicGuid"/> data directly from device advertisement data. Only available if <see cref="CommunicationApi.CheckDeviceInRange(int)"/> passive scanning turned on.</param>
        /// <param name="handleCount">Number of handles for lock communication characteristics.</param>
        public BleDeviceInformation(
            ulong bluetoothAddress,
            IEnumerable<byte> serialNumber,
            short rawSignalStrengthInDBm,
            DateTimeOffset timestamp,
            bool? isPassive,
            byte? handleCount)
        {
            // A null serial number is rejected. An empty sequence is accepted and stored as a
            // zero-length array.
            if (serialNumber == null)
            {
                throw new ArgumentNullException(nameof(serialNumber));
            }

            this.BluetoothAddress = bluetoothAddress;
            // A byte[] argument is stored as is, so this instance shares it with the caller. Any
            // other sequence is copied once here, so reads never enumerate the source again.
            this.serialNumber = serialNumber as byte[] ?? serialNumber.ToArray();
            this.RawSignalStrengthInDBm = rawSignalStrengthInDBm;
            this.Timestamp = timestamp;
            this.IsPassive = isPassive;
            this.HandleCount = handleCount;
        }

        /// <summary>
        /// Leaves IsPassive and HandleCount null. It forwards to the full constructor, which has
        /// already assigned RawSignalStrengthInDBm.
        /// </summary>
        public BleDeviceInformation(ulong bluetoothAddress, IEnumerable<byte> serialNumber, short rawSignalStrengthInDBm, DateTimeOffset timestamp)
            : this(bluetoothAddress, serialNumber, rawSignalStrengthInDBm, timestamp, null, null)
        {
            this.RawSignalStrengthInDBm = rawSignalStrengthInDBm;
        }

        /// <summary>
        /// Gets the serial number.
        /// </summary>
        public IEnumerable<byte> SerialNumber => this.serialNumber;

        /// <summary>
        /// Gets the Bluetooth address.
        /// </summary>
        public ulong BluetoothAddress { get; }

        /// <summary>
        /// Gets the signal strength.
        /// </summary>
        public short RawSignalStrengthInDBm { get; }

        /// <summary>
        /// Gets the timestamp of the measurement.
        /// </summary>
        public DateTimeOffset Timestamp { get; }

        /// <summary>
        /// Reads <see cref="BleGattIdentifiers.statusCharacteristicGuid"/> data directly from device advertisement data. Only available if <see cref="CommunicationApi.CheckDeviceInRange(int)"/> passive scanning turned on.
        /// </summary>
        public bool? IsPassive { get; }

        /// <summary>
        /// Gets the number of handles for lock communication characteristics, including Enable Indications CCCD.
        /// </summary>
        public byte? HandleCount { get; }

        /// <summary>
        /// Creates a new BleDeviceInformation as a copy of this instance.
        /// </summary>
        /// <returns>New instance will all values from this instance.</returns>
        public BleDeviceInformation Clone()
        {
            // The serial number array is copied, so the clone never shares it with this instance.
            // The other members are value types.
            return new BleDeviceInformation(this.BluetoothAddress, (byte[])this.serialNumber.Clone(), this.RawSignalStrengthInDBm, this.Timestamp, this.IsPassive, this.HandleCount);
        }
    }
}
