/*
 * Scans for locks over Bluetooth and matches each found device against the synchronized access
 * data to make one BleBelviDor per lock index. It reads each lock's state and unlocks locks with
 * keys from the server or, offline, from kept access data. A one-slot semaphore makes ScanAsync,
 * OpenAsync and GetModuleInfoAsync run one at a time, because they share one connection field.
 * SendAsync reuses that connection for the same address while it is connected, and replaces it
 * otherwise. Registering with the messenger makes a return-from-background message start a new
 * scan.
 */
using BelviDorLock;
using bLockShared.Messages;
using bLockShared.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using DraneTra.ClientLibrary;
using DraneTra.ClientLibrary.API.v1;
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

        /// <summary>
        /// Unlocks the lock with the key from the server, or from the kept access data in offline mode, and posts an
        /// access log when online. Gives null when the lock unlocked, else the resource key that says why not.
        /// </summary>
        Task<string?> OpenAsync(BleBelviDor bleLock, CancellationToken cancellationToken = default);

        /// <summary>The lock's module information, null when it can't be read.</summary>
        Task<GetModuleInfoCommandResponseData?> GetModuleInfoAsync(BleBelviDor bleLock);

        /// <summary>Drops the connection to a lock, if there is one.</summary>
        Task DisconnectAsync();
    }

    /// <summary>
    /// Talks to the locks over the phone's Bluetooth radio with the lock protocol (002).
    /// </summary>
    public partial class BleCommunicationService : ObservableObject, IBleCommunicationService, IRecipient<ReturnFromBckgroundMessage>
    {
        /// <summary>A lock not seen for this long is shown as timed out.</summary>
        private static readonly TimeSpan LockTimeout = TimeSpan.FromSeconds(30);

        private readonly ISynchronizationService synchronizationService;
        private readonly ILockAccessApi lockAccessApi;
        private readonly ILockAccessLogsApi lockAccessLogsApi;
        private readonly IDeviceInfoService deviceInfoService;
        /// <summary>
        /// The factory builds the state and module-info command packets, and the parser decodes
        /// their responses.
        /// </summary>
        private readonly ILockCommandPacketFactory packetFactory = new LockCommandPacketFactory();
        private readonly ILockResponseDataParser parser = new LockResponseDataParser();
        /// <summary>
        /// Each public radio operation holds this for its whole run. ReadStateAsync and SendAsync
        /// take no lock of their own and rely on the caller holding it.
        /// </summary>
        private readonly SemaphoreSlim radioInUse = new(1, 1);
        /// <summary>
        /// The single open lock connection, or null when there is none.
        /// </summary>
        private ILockCommunicationInterface? connection;

        /// <summary>
        /// These mirror the radio as read at the start of the last scan. Permissions and location
        /// start as true, so nothing warns before the first scan.
        /// </summary>
        [ObservableProperty] private bool powerOff;
        [ObservableProperty] private bool permissionsGranted = true;
        [ObservableProperty] private bool locationServiceEnabled = true;

        public BleCommunicationService(ISynchronizationService synchronizationService, ILockAccessApi lockAccessApi, ILockAccessLogsApi lockAccessLogsApi, IDeviceInfoService deviceInfoService)
        {
            this.synchronizationService = synchronizationService;
            this.lockAccessApi = lockAccessApi;
            this.lockAccessLogsApi = lockAccessLogsApi;
            this.deviceInfoService = deviceInfoService;
            // The weak-reference messenger registers this object for its IRecipient message type
            // without keeping the service alive.
            WeakReferenceMessenger.Default.Register(this);
        }

        /// <summary>
        /// A scan adds entries and updates them but never removes any; a lock that is gone is only
        /// marked as timed out.
        /// </summary>
        public ObservableCollection<BleBelviDor> Locks { get; } = new();

        /// <summary>Back from the background, where the connection was dropped: scan and connect again.</summary>
        public void Receive(ReturnFromBckgroundMessage message) => _ = ScanAsync();

        public async Task ScanAsync()
        {
            await radioInUse.WaitAsync();
            try
            {
                var radio = BleRadio.Current;
                PowerOff = radio.PowerOff;
                PermissionsGranted = radio.PermissionsGranted;
                LocationServiceEnabled = radio.LocationServiceEnabled;

                foreach (var device in await radio.ScanAsync())
                {
                    // The device's serial number serves as the system id that the access data is
                    // matched against.
                    var systemId = device.SerialNumber.ToArray();
                    var unit = synchronizationService.AccessData.FirstOrDefault(u => u.SystemId.SequenceEqual(systemId));
                    // A known unit gives one entry per lock index it lists. An unknown device
                    // gives a single entry at index 0, which gets no name and is marked not
                    // accessible.
                    var locks = unit?.Locks.Select(l => l.Index).ToList() ?? new List<byte> { 0 };
                    foreach (var index in locks)
                    {
                        // Looking up the existing entry by system id and index makes repeated
                        // scans update entries rather than duplicate them.
                        var bleLock = Locks.FirstOrDefault(l => l.SystemId.SequenceEqual(systemId) && l.Index == index);
                        if (bleLock == null)
                        {
                            bleLock = new BleBelviDor(systemId, index, device.BluetoothAddress);
                            Locks.Add(bleLock);
                        }

                        // First cannot miss here, because the index came from this same unit's
                        // list; for an unknown device lockData is null.
                        var lockData = unit?.Locks.First(l => l.Index == index);
                        bleLock.Name = unit?.Name;
                        bleLock.Description = lockData?.Description;
                        // A lock counts as accessible only when the access data lists it.
                        bleLock.IsCurrentlyAccessible = lockData != null;
                        bleLock.LegacyMode = synchronizationService.LegacyMode;
                        // The signal is mapped onto 0 to 4 bars: -100 dBm gives 0, -76 gives 24/12
                        // = 2, -52 gives 4, and -40 gives 5, which is clamped to 4.
                        bleLock.RssiLevel = Math.Clamp((device.RawSignalStrengthInDBm + 100) / 12, 0, 4);
                        bleLock.LastSeen = device.Timestamp;
                        // This connects to each lock in turn, so a scan ends connected to the last
                        // lock it read.
                        await ReadStateAsync(bleLock);
                    }
                }

                // An entry not found in this scan keeps its old LastSeen and turns timed out once
                // that is more than 30 seconds old.
                foreach (var bleLock in Locks)
                {
                    bleLock.LockIsTimedOut = DateTimeOffset.Now - bleLock.LastSeen > LockTimeout;
                }
            }
            finally
            {
                // Releasing in finally keeps a failed scan from blocking every later radio
                // operation.
                radioInUse.Release();
            }
        }

        public async Task<string?> OpenAsync(BleBelviDor bleLock, CancellationToken cancellationToken = default)
        {
            await radioInUse.WaitAsync();
            try
            {
                LockAccessDto key;
                // Offline, the key comes from the kept access data with no server call; when no
                // unit and index match, the result is LockNoAccess.
                if (synchronizationService.OfflineModus)
                {
                    var kept = synchronizationService.AccessData.FirstOrDefault(u => u.SystemId.SequenceEqual(bleLock.SystemId))?.Locks.FirstOrDefault(l => l.Index == bleLock.Index);
                    if (kept == null)
                    {
                        return "LockNoAccess";
                    }

                    // Building a LockAccessDto from the kept fields lets both paths share the
                    // sending code below.
                    key = new LockAccessDto { AccessRightId = kept.AccessRightId, SetParametersCommand = kept.SetParametersCommand, UnlockCommand = kept.UnlockCommand };
                }
                else
                {
                    // The request carries the local UTC offset in seconds (UTC+2 gives 7200) and
                    // the phone's device id.
                    var result = await lockAccessApi.RequestKeyAsync(new LockAccessRequestDto
                    {
                        LockSystemId = bleLock.SystemId,
                        LockIndex = bleLock.Index,
                        SecondsFromUtc = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds,
                        DeviceId = deviceInfoService.DeviceId,
                    }, cancellationToken);
                    // This is checked after the request returns, so a cancel during the wait is
                    // reported as a cancel even if the request succeeded.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return "LockOpenCancelled";
                    }

                    if (!result.Succeeded)
                    {
                        // Forbidden means the user has no access to this lock; any other failure
                        // means the key was refused.
                        return result.RequestError == RequestError.Forbidden ? "LockNoAccess" : "LockKeyRefused";
                    }

                    key = result.Data;
                }

                // The set-parameters command goes first, and && sends unlock only if it succeeded.
                // A null response, from no connection or a cancel, fails the pattern as well.
                var unlocked = await SendAsync(bleLock, ToPacket(key.SetParametersCommand), cancellationToken) is { Successful: true }
                    && await SendAsync(bleLock, ToPacket(key.UnlockCommand), cancellationToken) is { Successful: true };
                // A failure while a cancel is requested is reported as a cancel, without reading
                // the lock state.
                if (!unlocked && cancellationToken.IsCancellationRequested)
                {
                    return "LockOpenCancelled";
                }

                // The state is read again after a success or a plain failure, so IsOpen and
                // IsUnlocked reflect the attempt.
                await ReadStateAsync(bleLock);
                if (!unlocked)
                {
                    return "LockOpenFailed";
                }

                // Only online opens post an access log; offline opens leave none.
                if (!synchronizationService.OfflineModus)
                {
                    // When online, CurrentUser is assumed to be set; the log goes to the user's
                    // organisation.
                    await lockAccessLogsApi.AddLockAccessLogAsync(synchronizationService.CurrentUser!.Me.Organisation.OrganisationId, new AddLockAccessLogDto
                    {
                        Timestamp = DateTime.UtcNow,
                        Action = LockAccessAction.Unlocked,
                        LockSystemId = bleLock.SystemId,
                        LockIndex = bleLock.Index,
                        AccessRightId = key.AccessRightId,
                        DeviceId = deviceInfoService.DeviceId,
                    });
                }

                return null;
            }
            finally
            {
                radioInUse.Release();
            }
        }

        public async Task<GetModuleInfoCommandResponseData?> GetModuleInfoAsync(BleBelviDor bleLock)
        {
            await radioInUse.WaitAsync();
            try
            {
                // The module-info command is addressed by lock index; the result is null when
                // there is no connection or the response is unsuccessful.
                var response = await SendAsync(bleLock, packetFactory.CreateGetModuleInfoCommand(bleLock.Index));
                return response?.Successful == true ? parser.ParseGetModuleInfoCommandResponse(response.ReceivedData) : null;
            }
            finally
            {
                radioInUse.Release();
            }
        }

        /// <summary>A command as it travels: Command, Flags, then Data.</summary>
        private static LockCommandPacket ToPacket(byte[] bytes) => new() { Command = bytes[0], Flags = bytes[1], Data = bytes.Skip(2).ToArray() };

        /// <summary>
        /// Leaves IsOpen and IsUnlocked as they were when the state can't be read.
        /// </summary>
        private async Task ReadStateAsync(BleBelviDor bleLock)
        {
            var state = await SendAsync(bleLock, packetFactory.CreateGetStateCommand());
            var data = state?.Successful == true ? parser.ParseGetStateCommandResponse(state.ReceivedData) : null;
            if (data != null)
            {
                bleLock.IsOpen = data.IsOpen;
                // IsUnlocked takes the lock's CanOpen value.
                bleLock.IsUnlocked = data.CanOpen;
            }
        }

        /// <summary>Sends a command over the connection to the lock, connecting first; null when it can't connect or was cancelled.</summary>
        private async Task<ILockCommandResponse?> SendAsync(BleBelviDor bleLock, IReadOnlyLockCommandPacket packet, CancellationToken cancellationToken = default)
        {
            // A cancel already requested returns before any connection attempt.
            if (cancellationToken.IsCancellationRequested)
            {
                return null;
            }

            // A local copy: a cancel may drop the connection meanwhile.
            var current = connection;
            // The code reconnects when there is no connection, the address differs or the link
            // dropped. Another index on the same unit reuses the connection.
            if (current?.BluetoothAddress != bleLock.BluetoothAddress || !current.IsConnected)
            {
                // The old connection is disposed before the new one is opened.
                await DisconnectAsync();
                // Kept in the field so later commands to the same address reuse it.
                connection = current = await BleRadio.Current.ConnectAsync(bleLock.BluetoothAddress);
                // Null when the connection can't be opened or its initialisation fails.
                if (current == null || !await current.InitializeAsync())
                {
                    return null;
                }
            }

            return await current.SendCommandAsync(packet);
        }

        /// <summary>
        /// Disposes the connection at once and returns a completed task; it does not wait on the
        /// radio semaphore.
        /// </summary>
        public Task DisconnectAsync()
        {
            connection?.Dispose();
            connection = null;
            return Task.CompletedTask;
        }
    }
}
