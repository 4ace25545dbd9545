namespace GALNEREL.BelviDor.Communication
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    ///     Parses byte arrays into lock response commands.
    /// </summary>
    public class LockResponseDataParser : ILockResponseDataParser
    {
        /// <inheritdoc />
        public GetStateCommandResponseData ParseGetStateCommandResponse(IReadOnlyList<byte> responseData)
        {
            // Each parse method returns null on null or too-short data instead of throwing, so
            // callers must check the result.
            return GetStateCommandResponseData.FromResponseData(responseData);
        }

        /// <inheritdoc />
        public GetExtendedStateCommandResponseData ParseGetExtendedStateCommandResponse(IReadOnlyList<byte> responseData)
        {
            return GetExtendedStateCommandResponseData.FromResponseData(responseData);
        }

        /// <inheritdoc />
        public ProduceCommandResponseData ParseProduceCommandResponse(IReadOnlyList<byte> responseData)
        {
            return ProduceCommandResponseData.FromResponseData(responseData);
        }

        /// <inheritdoc />
		public RequestNonceCommandResponseData ParseRequestNonceCommandResponse(IReadOnlyList<byte> responseData)
        {
            return RequestNonceCommandResponseData.FromResponseData(responseData);
        }

        /// <inheritdoc />
		public VerifyNonceCommandResponseData ParseVerifyNonceCommandResponse(IReadOnlyList<byte> responseData)
        {
            return VerifyNonceCommandResponseData.FromResponseData(responseData);
        }

        /// <inheritdoc />
        public GetModuleInfoCommandResponseData ParseGetModuleInfoCommandResponse(IReadOnlyList<byte> responseData)
        {
            return GetModuleInfoCommandResponseData.FromResponseData(responseData);
        }
    }

    /// <summary>
    ///     Represents the data part of a GetExtendedState-response-packet.
    /// </summary>
    public class GetExtendedStateCommandResponseData
    {
        /// <summary>
        ///     Gets the list of handle-states.
        /// </summary>
        /// <value>
        ///     The handle-states.
        /// </value>
        public IReadOnlyList<HandleStatus> Handles { get; } = new List<HandleStatus>();

        /// <summary>
        ///     Initializes a new instance of the <see cref="GetExtendedStateCommandResponseData"/> class.
        /// </summary>
        /// <param name="chipId">The lock's chip id.</param>
        /// <param name="isOpen">if set to <c>true</c> [is open].</param>
        /// <param name="canOpen">if set to <c>true</c> [is able to be opened].</param>
        /// <param name="wasOpen">if set to <c>true</c> [was open in the past].</param>
        /// <param name="installKeyIsSet">if set to <c>true</c> [install key is set].</param>
        /// <param name="hardwareKeyIsSet">if set to <c>true</c> [hardware key is set].</param>
        /// <param name="onlineKeyIsSet">if set to <c>true</c> [online key is set].</param>
        /// <param name="offlineKeyIsSet">if set to <c>true</c> [offline key is set].</param>
        /// <param name="handles">The handles.</param>
        public GetExtendedStateCommandResponseData(
            IReadOnlyList<byte> chipId,
            bool isOpen,
            bool canOpen,
            bool wasOpen,
            bool installKeyIsSet,
            bool hardwareKeyIsSet,
            bool onlineKeyIsSet,
            bool offlineKeyIsSet,
            IEnumerable<HandleStatus> handles)
        {
            ChipId = chipId;
            IsOpen = isOpen;
            CanOpen = canOpen;
            WasOpen = wasOpen;
            InstallKeyIsSet = installKeyIsSet;
            HardwareKeyIsSet = hardwareKeyIsSet;
            OnlineKeyIsSet = onlineKeyIsSet;
            OfflineKeyIsSet = offlineKeyIsSet;

            if (handles != null)
            {
                // Copying to a list makes the value a snapshot, so the lazy Select built by
                // FromResponseData runs once here and not on every read; with null handles the
                // empty default list stays.
                Handles = Enumerable.ToList(handles);
            }
        }

        /// <summary>
        ///     Gets the lock's chip id.
        /// </summary>
        public IReadOnlyList<byte> ChipId { get; }

        /// <summary>
        ///     Gets a value indicating whether this lock is open.
        /// </summary>
        public bool IsOpen { get; }

        /// <summary>
        ///     Gets a value indicating whether this lock can be opened.
        /// </summary>
        public bool CanOpen { get; }

        /// <summary>
        ///     Gets a value indicating whether this lock was open before.
        /// </summary>
        public bool WasOpen { get; }

        /// <summary>
        ///     Gets a value indicating whether the install key is set.
        /// </summary>
        public bool InstallKeyIsSet { get; }

        /// <summary>
        ///     Gets a value indicating whether the hardware key is set.
        /// </summary>
        public bool HardwareKeyIsSet { get; }

        /// <summary>
        ///     Gets a value indicating whether the online key is set.
        /// </summary>
        public bool OnlineKeyIsSet { get; }

        /// <summary>
        ///     Gets a value indicating whether the offline key is set.
        /// </summary>
        public bool OfflineKeyIsSet { get; }

        /// <summary>
        ///     Parses the response-packet's data to a GetExtendedStateCommandResponseData.
        /// </summary>
        /// <param name="responseData">The data to parse.</param>
        public static GetExtendedStateCommandResponseData FromResponseData(IReadOnlyList<byte> responseData)
        {
            // The packet must hold one state byte plus the full chip id; any extra trailing bytes
            // become handle states.
            if (responseData == null || responseData.Count < Defines.DataSizes.ChipIdSize + 1)
            {
                return null;
            }

            // Bit 3 of the state byte is not read; bits 0 to 2 describe the lock and bits 4 to 7
            // the key flags.
            byte state = responseData[0];

            return new GetExtendedStateCommandResponseData(
                Enumerable.ToList(Enumerable.Take(Enumerable.Skip(responseData, 1), Defines.DataSizes.ChipIdSize)),
                (state & 0b00000001) != 0,
                (state & 0b00000010) != 0,
                (state & 0b00000100) != 0,
                (state & 0b00010000) != 0,
                (state & 0b00100000) != 0,
                (state & 0b01000000) != 0,
                (state & 0b10000000) != 0,
                Enumerable.Select(Enumerable.Skip(responseData, 1 + Defines.DataSizes.ChipIdSize), x => new HandleStatus(x)));
        }
    }

    /// <summary>
    ///     Represents a bit flag set that denotes the state of a lock handle.
    /// </summary>
    public class HandleStatus
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="HandleStatus"/> class.
        /// </summary>
        /// <param name="isOpen">Whether the lock's handle is open.</param>
        /// <param name="canOpen">Whether the lock's handle can be opened.</param>
        /// <param name="isOrphaned">Whether the lock's handle is orphaned.</param>
        public HandleStatus(bool isOpen, bool canOpen, bool isOrphaned)
        {
            IsOpen = isOpen;
            CanOpen = canOpen;
            IsOrphaned = isOrphaned;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="HandleStatus"/> class from a response-packet byte.
        /// </summary>
        /// <param name="status">The status to parse.</param>
        public HandleStatus(byte status)
        {
            // Only bits 0, 1 and 7 are read; bits 2 to 6 are ignored.
            IsOpen = (status & 0b00000001) != 0;
            CanOpen = (status & 0b00000010) != 0;
            IsOrphaned = (status & 0b10000000) != 0;
        }

        /// <summary>
        ///     Gets a value indicating whether this lock handle is open.
        /// </summary>
        public bool IsOpen { get; }

        /// <summary>
        ///     Gets a value indicating whether this lock handle can be opened.
        /// </summary>
        public bool CanOpen { get; }

        /// <summary>
        ///     Gets a value indicating whether this lock handle is orphaned.
        /// </summary>
        public bool IsOrphaned { get; }
    }

    /// <summary>
    ///     Represents the data part of a GetModuleInfo-response-packet.
    /// </summary>
    public class GetModuleInfoCommandResponseData
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="GetModuleInfoCommandResponseData"/> class.
        /// </summary>
        /// <param name="flags">The lock's flags and features.</param>
        /// <param name="version">The lock's hardware version.</param>
        /// <param name="moduleTypeName">The lock's typename.</param>
        /// <param name="data">Additional data.</param>
        public GetModuleInfoCommandResponseData(ModuleInfoFlags flags, uint version, string moduleTypeName, byte[] data)
        {
            Flags = flags;
            Version = version;
            ModuleTypeName = moduleTypeName;
            Data = data;
        }

        /// <summary>
        ///     Gets the lock's flags and features.
        /// </summary>
        /// <value>
        ///     The flags.
        /// </value>
        public ModuleInfoFlags Flags { get; }

        /// <summary>
        ///     Gets the lock's hardware version.
        /// </summary>
        /// <value>
        ///     The version.
        /// </value>
        public uint Version { get; }

        /// <summary>
        ///     Gets the lock's typename.
        /// </summary>
        /// <value>
        ///     Name of the module type.
        /// </value>
        public string ModuleTypeName { get; }

        /// <summary>
        ///     Gets additional data.
        /// </summary>
        /// <value>
        ///     The data.
        /// </value>
        public byte[] Data { get; }

        /// <summary>
        ///     Parses the response-packet's data to a GetModuleInfoCommandResponseData.
        /// </summary>
        /// <param name="responseData">The packet's data.</param>
        public static GetModuleInfoCommandResponseData FromResponseData(IReadOnlyList<byte> responseData)
        {
            // Twelve bytes are the fixed header: flags at 0, version at 4 and type name length at
            // 8, each a little-endian 32-bit value.
            if (responseData == null || responseData.Count < 12)
            {
                return null;
            }

            // An existing byte array is reused without copying; other lists are copied once so the
            // bit converter can index into an array.
            var data = responseData as byte[] ?? responseData.ToArray();

            var typeNameSize = Services.LittleEndianBitConverter.ToUInt32(data, 8);
            // The length cap keeps the later int cast and the 12 + length sum from overflowing on
            // a bogus length, and the second check ensures the name fits in the packet.
            if (typeNameSize > 0xFFFF || data.Length < 12 + typeNameSize)
            {
                return null;
            }

            return new GetModuleInfoCommandResponseData(
                (ModuleInfoFlags) Services.LittleEndianBitConverter.ToUInt32(data, 0),
                Services.LittleEndianBitConverter.ToUInt32(data, 4),
                typeNameSize == 0 ? "" : System.Text.Encoding.ASCII.GetString(data, 12, (int) typeNameSize),
                data.Length > 12 + typeNameSize ? data.Skip(12 + (int) typeNameSize).ToArray() : new byte[] { });
        }
    }
}
