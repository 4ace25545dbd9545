/*
 * Severity levels numbered from 0 for Error up to 4 for Debug, in the listed order.
 */
namespace GALNEREL.BelviDor.Services
{
  public enum LogLevel
  {
    Error,
    Warning,
    Info,
    Verbose,
    Debug
  }
}
