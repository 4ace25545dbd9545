/*
 * Disposable connection to one lock, known by id, Bluetooth address and name. It is initialized
 * asynchronously and then sends read-only command packets, returning each reply as a response.
 */
using System;
using System.Threading.Tasks;



namespace GALNEREL.BelviDor.Communication
{
  public interface ILockCommunicationInterface : IDisposable
  {
    string Id { get; }

    ulong BluetoothAddress { get; }

    string Name { get; }

    bool IsConnected { get; }

    bool IsInitialized { get; }
    /// <summary>
    /// LockCommandError has matching IsBusy, IsDisposed and IsNotInitialized members.
    /// </summary>
    bool IsBusy { get; }

    event EventHandler ConnectionStateChanged;

    Task<bool> InitializeAsync();

    Task<ILockCommandResponse> SendCommandAsync(IReadOnlyLockCommandPacket commandPacket);
  }
}
