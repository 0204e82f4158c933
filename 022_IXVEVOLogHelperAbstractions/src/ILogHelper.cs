using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace IXVEVO.LogHelper.Abstractions
{
    /// <summary>
    /// Log levels, most severe first: LogHelper keeps an entry when MaxLogLevel is at or above the
    /// level's value, so a lower MaxLogLevel keeps only the more severe entries.
    /// </summary>
    public enum LogLevel
    {
        Exception = 0,
        Error = 1,
        Warn = 2,
        Summary = 3,
        Info = 4,
        Timing = 5,
        Enter = 6,
        Exit = 7,
        Expanded = 8,
        Debug = 9,
        Verbose = 10,
        Trace = 11
    }

    public interface ILogHelper
    {
        bool IsLoggingEnabled { get; }

        void LogEnter(string msg, bool inOobeLog = false, [CallerFilePath] string file = null, [CallerMemberName] string method = null);

        void LogExit(string msg, bool inOobeLog = false, [CallerFilePath] string file = null, [CallerMemberName] string method = null);

        void LogError(string msg, bool inOobeLog = false, [CallerFilePath] string file = null, [CallerMemberName] string method = null);

        void LogException(string msg, Exception e, bool inOobeLog = false, [CallerFilePath] string file = null, [CallerMemberName] string method = null);

        void LogInfo(LogLevel level, string msg, bool inOobeLog = false, [CallerFilePath] string file = null, [CallerMemberName] string method = null);
    }
}
