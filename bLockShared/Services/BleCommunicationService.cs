using BelviDorLock;
using bLockShared.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using GALNEREL.BelviDor.Communication;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace bLockShared.Services
{
    public interface IBleCommunicationService : INotifyPropertyChanged
    {
        /// <summary>The locks in range.</summary>
        ObservableCollection<BleBelviDor> Locks { get; }

        bool PowerOff { get; }

        bool PermissionsGranted { get; }

        bool LocationServiceEnabled { get; }

        /// <summary>Looks for the locks in range and reads their state.</summary>
        Task ScanAsync();

        /// <summary>Drops the connection to a lock, if there is one.</summary>
        Task DisconnectAsync();
    }

    /// <summary>
    /// Talks to the locks over the phone's Bluetooth radio with the lock protocol (002).
    /// </summary>
    public partial class BleCommunicationService : ObservableObject, IBleCommunicationService
    {
        private readonly ISynchronizationService synchronizationService;
        private readonly ILockCommandPacketFactory packetFactory = new LockCommandPacketFactory();
        private readonly ILockResponseDataParser parser = new LockResponseDataParser();
        private ILockCommunicationInterface? connection;

        [ObservableProperty] private bool powerOff;
        [ObservableProperty] private bool permissionsGranted = true;
        [ObservableProperty] private bool locationServiceEnabled = true;

        public BleCommunicationService(ISynchronizationService synchronizationService)
        {
            this.synchronizationService = synchronizationService;
        }

        public ObservableCollection<BleBelviDor> Locks { get; } = new();

        public async Task ScanAsync()
        {
            var radio = BleRadio.Current;
            PowerOff = radio.PowerOff;
            PermissionsGranted = radio.PermissionsGranted;
            LocationServiceEnabled = radio.LocationServiceEnabled;

            foreach (var device in await radio.ScanAsync())
            {
                var systemId = device.SerialNumber.ToArray();
                var unit = synchronizationService.AccessData.FirstOrDefault(u => u.SystemId.SequenceEqual(systemId));
                var locks = unit?.Locks.Select(l => l.Index).ToList() ?? new List<byte> { 0 };
                foreach (var index in locks)
                {
                    var bleLock = Locks.FirstOrDefault(l => l.SystemId.SequenceEqual(systemId) && l.Index == index);
                    if (bleLock == null)
                    {
                        bleLock = new BleBelviDor(systemId, index, device.BluetoothAddress);
                        Locks.Add(bleLock);
                    }

                    var lockData = unit?.Locks.First(l => l.Index == index);
                    bleLock.Name = unit?.Name;
                    bleLock.Description = lockData?.Description;
                    bleLock.IsCurrentlyAccessible = lockData != null;
                    bleLock.RssiLevel = Math.Clamp((device.RawSignalStrengthInDBm + 100) / 12, 0, 4);
                    await ReadStateAsync(bleLock);
                }
            }
        }

        private async Task ReadStateAsync(BleBelviDor bleLock)
        {
            var state = await SendAsync(bleLock, packetFactory.CreateGetStateCommand());
            var data = state?.Successful == true ? parser.ParseGetStateCommandResponse(state.ReceivedData) : null;
            if (data != null)
            {
                bleLock.IsOpen = data.IsOpen;
                bleLock.IsUnlocked = data.CanOpen;
            }
        }

        private async Task<ILockCommandResponse?> SendAsync(BleBelviDor bleLock, IReadOnlyLockCommandPacket packet)
        {
            if (connection?.BluetoothAddress != bleLock.BluetoothAddress || !connection.IsConnected)
            {
                await DisconnectAsync();
                connection = await BleRadio.Current.ConnectAsync(bleLock.BluetoothAddress);
                if (connection == null || !await connection.InitializeAsync())
                {
                    return null;
                }
            }

            return await connection.SendCommandAsync(packet);
        }

        public Task DisconnectAsync()
        {
            connection?.Dispose();
            connection = null;
            return Task.CompletedTask;
        }
    }
}
