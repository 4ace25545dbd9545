using CommunityToolkit.Mvvm.ComponentModel;

namespace bLockShared.Models
{
    /// <summary>
    /// A lock in range: one lock (Index) of the access control unit (SystemId) that the radio found.
    /// </summary>
    public partial class BleBelviDor : ObservableObject
    {
        public BleBelviDor(byte[] systemId, byte index, ulong bluetoothAddress)
        {
            SystemId = systemId;
            Index = index;
            BluetoothAddress = bluetoothAddress;
        }

        public byte[] SystemId { get; }

        public byte Index { get; }

        public ulong BluetoothAddress { get; }

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(DisplayStateUnknown), nameof(DisplayStateName), nameof(DisplayStateDescription))]
        private string? name;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(DisplayStateName), nameof(DisplayStateDescription))]
        private string? description;

        /// <summary>Signal strength from 0 (none) to 4 (full).</summary>
        [ObservableProperty] private int rssiLevel;

        /// <summary>The lock's GetState reports no battery, so BatteryEnabled stays false and the level unset.</summary>
        [ObservableProperty] private int batteryLevel;

        [ObservableProperty] private bool batteryEnabled;

        /// <summary>When a scan last found the lock.</summary>
        public DateTimeOffset LastSeen { get; set; }

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsNotOpen))]
        private bool isOpen;

        [ObservableProperty] private bool isUnlocked;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(LockIsNotTimedOut))]
        private bool lockIsTimedOut;

        /// <summary>The signed-in user may open this lock.</summary>
        [ObservableProperty] private bool isCurrentlyAccessible;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(NoLegacyMode), nameof(GetStatusLegacyMode))]
        private bool legacyMode;

        /// <summary>Every tile stands for a lock that was found.</summary>
        public bool IsNotDummy => true;

        public bool LockIsNotTimedOut => !LockIsTimedOut;

        public bool IsNotOpen => !IsOpen;

        public bool NoLegacyMode => !LegacyMode;

        public bool GetStatusLegacyMode => LegacyMode;

        public string SerialNumberShown => Convert.ToHexString(SystemId) + (Index > 0 ? $"/{Index}" : "");

        public bool DisplayStateUnknown => string.IsNullOrEmpty(Name);

        public bool DisplayStateName => !DisplayStateUnknown && string.IsNullOrEmpty(Description);

        public bool DisplayStateDescription => !DisplayStateUnknown && !string.IsNullOrEmpty(Description);
    }
}
