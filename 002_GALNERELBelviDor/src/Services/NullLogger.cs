/*
 * Implements the logger interface with three Log overloads that ignore their arguments, so logging
 * through it has no effect.
 */
namespace GALNEREL.BelviDor.Services
{
    internal class NullLogger : ILogger
    {
        public void Log(LogLevel logLevel, string message)
        {
        }

        public void Log(LogLevel logLevel, string format, params object[] args)
        {
        }

        public void Log(LogLevel logLevel, object value)
        {
        }
    }
}
