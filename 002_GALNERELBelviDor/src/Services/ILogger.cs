/*
 * Logging sink that takes a LogLevel with a plain message, a format string and its arguments, or
 * any object.
 */
namespace GALNEREL.BelviDor.Services
{
  public interface ILogger
  {
    void Log(LogLevel logLevel, string message);
    void Log(LogLevel logLevel, string format, params object[] args);
    void Log(LogLevel logLevel, object value);
  }
}
