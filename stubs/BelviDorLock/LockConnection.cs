// Stand-in for the Bluetooth link from the phone to one door lock: it carries command packets to the
// lock and its answers back.
namespace BelviDorLock
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using GALNEREL.BelviDor.Communication;

    internal class LockConnection : ILockCommunicationInterface
    {
        private readonly BleRadio radio;
        private readonly LockDevice device;
        private readonly LockDevice.Session session = new LockDevice.Session();
        private int busy;
        private bool disposed;

        public LockConnection(BleRadio radio, LockDevice device)
        {
            this.radio = radio;
            this.device = device;
            BluetoothAddress = device.BluetoothAddress;
            Id = BluetoothAddress.ToString("X12");
            Name = device.Name;
        }

        public event EventHandler ConnectionStateChanged;

        public string Id { get; }

        public ulong BluetoothAddress { get; }

        public string Name { get; }

        public bool IsConnected { get; private set; }

        public bool IsInitialized { get; private set; }

        public bool IsBusy => busy != 0;

        public Task<bool> InitializeAsync()
        {
            if (disposed || radio.PowerOff)
            {
                return Task.FromResult(false);
            }

            if (!IsConnected)
            {
                IsConnected = true;
                IsInitialized = true;
                ConnectionStateChanged?.Invoke(this, EventArgs.Empty);
            }

            return Task.FromResult(true);
        }

        public async Task<ILockCommandResponse> SendCommandAsync(IReadOnlyLockCommandPacket commandPacket)
        {
            if (disposed)
            {
                return new LockCommandResponse(false, null, LockCommandError.IsDisposed);
            }

            if (!IsInitialized)
            {
                return new LockCommandResponse(false, null, LockCommandError.IsNotInitialized);
            }

            if (Interlocked.CompareExchange(ref busy, 1, 0) != 0)
            {
                return new LockCommandResponse(false, null, LockCommandError.IsBusy);
            }

            try
            {
                // The packet's way to the lock and back over the air.
                await Task.Delay(20).ConfigureAwait(false);

                if (radio.PowerOff)
                {
                    Disconnect();
                    return new LockCommandResponse(false, null, LockCommandError.CommunicationFailed);
                }

                return device.Answer(commandPacket, session);
            }
            finally
            {
                Interlocked.Exchange(ref busy, 0);
            }
        }

        public void Dispose()
        {
            disposed = true;
            Disconnect();
        }

        private void Disconnect()
        {
            IsInitialized = false;
            if (IsConnected)
            {
                IsConnected = false;
                ConnectionStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
