/*
 * Reasons a command can fail. None is zero, the enum's default value.
 */
namespace GALNEREL.BelviDor.Communication
{
  public enum LockCommandError
  {
    None,
    IsBlockedResponse,
    ErrorResponse,
    ResponseIdMismatch,
    Exception,
    InvalidResponse,
    IsBusy,
    IsDisposed,
    CommunicationFailed,
    IsNotInitialized
  }
}
