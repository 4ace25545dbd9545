// Stand-in for the phone's Bluetooth radio: it scans for and connects to the door locks in range,
// which are the access control units of the server stand-in's seed (stubs/DraneTraServer/seed.json).
namespace BelviDorLock
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.Json;
    using System.Threading;
    using System.Threading.Tasks;
    using GALNEREL.BelviDor.Communication;

    /// <summary>
    /// The phone's Bluetooth radio with the locks in range.
    /// </summary>
    public class BleRadio
    {
        private static readonly Lazy<BleRadio> current = new Lazy<BleRadio>(() => FromSeed(
            Path.Combine(Path.GetDirectoryName(typeof(BleRadio).Assembly.Location), "seed.json")));

        private BleRadio(IReadOnlyList<LockDevice> devices)
        {
            Devices = devices;
        }

        public static BleRadio Current => current.Value;

        public bool PowerOff { get; set; }

        public bool PermissionsGranted { get; set; } = true;

        public bool LocationServiceEnabled { get; set; } = true;

        public IReadOnlyList<LockDevice> Devices { get; }

        /// <summary>
        /// Finds nothing while the radio is off or may not scan (no permissions, location service off).
        /// </summary>
        public Task<IReadOnlyList<BleDeviceInformation>> ScanAsync(CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();

            IReadOnlyList<BleDeviceInformation> found = PowerOff || !PermissionsGranted || !LocationServiceEnabled
                ? new List<BleDeviceInformation>()
                : Devices.Select(d => new BleDeviceInformation(d.BluetoothAddress, d.SystemId.ToArray(), d.Rssi, DateTimeOffset.Now)).ToList();

            return Task.FromResult(found);
        }

        /// <summary>
        /// Gives null when no lock in range has the address or the radio is off or may not connect.
        /// </summary>
        public Task<ILockCommunicationInterface> ConnectAsync(ulong bluetoothAddress, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var device = PowerOff || !PermissionsGranted ? null : Devices.FirstOrDefault(d => d.BluetoothAddress == bluetoothAddress);

            return Task.FromResult<ILockCommunicationInterface>(device == null ? null : new LockConnection(this, device));
        }

        private static BleRadio FromSeed(string path)
        {
            var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });

            return new BleRadio(seed.AccessControlUnits
                .Select((u, i) => new LockDevice(u.Name, u.SystemId, u.InstallationKey, u.OfflineKey, u.OnlineKey, (short)(-55 - (12 * i))))
                .ToList());
        }

        private class Seed
        {
            public List<SeedUnit> AccessControlUnits { get; set; } = new List<SeedUnit>();
        }

        private class SeedUnit
        {
            public string Name { get; set; }

            public byte[] SystemId { get; set; }

            public byte[] InstallationKey { get; set; }

            public byte[] OfflineKey { get; set; }

            public byte[] OnlineKey { get; set; }
        }
    }
}
