/*
 * LogDto is one log entry as the log endpoints return it. LogRequestFilter holds the criteria that
 * LogsApi sends as search, after and before.
 */
using System;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Holds five positional parameter slots, each a value string paired with a ParamNKey string.
    /// LogLevel and LogType arrive as unsigned 16-bit numbers.
    /// </summary>
    public class LogDto{
        public int LogId { get; set; }
        public DateTime Timestamp { get; set; }
        public ushort LogLevel { get; set; }
        public ushort LogType { get; set; }
        public string LocalizedMessage { get; set; }
        public string Param1 { get; set; }
        public string Param1Key { get; set; }
        public string Param2 { get; set; }
        public string Param2Key { get; set; }
        public string Param3 { get; set; }
        public string Param3Key { get; set; }
        public string Param4 { get; set; }
        public string Param4Key { get; set; }
        public string Param5 { get; set; }
        public string Param5Key { get; set; }
    }

    public class LogRequestFilter
    {
        public string FreeTextSearch { get; set; }
        public DateTime? After { get; set; }
        public DateTime? Before { get; set; }
    }

    public class LogRequestOptions
    {
        public LogRequestOptions()
        {
        }
    }
}
