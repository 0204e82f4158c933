#define LOG_ENABLED

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

namespace IXVEVO.LogHelper
{
    #if LOG_ENABLED
    public class Logging : IDisposable
    {
        private static readonly IndentHelper Indent = new IndentHelper(new Dictionary<int, int>());
        private static bool _isBusyProcessingSettings = false;
        private static bool _logToFile = false;
        private static IXVEVO.LogHelper.LogHelper _logHelperSingleton = null;

        private static List<Abstractions.ILogHelper> AuxilliaryLoggers = new List<Abstractions.ILogHelper>();
        public static string LogFilename { get; set; } = "default";
        public static bool LogHttpContent { get; set; } = false;
        public static bool LogToOutputWindow { get; set; } = false;
        public static Abstractions.ILogHelper UseThisInstance
        {
            get
            {
                return _logHelperSingleton;
            }

            set
            {
                if (value != null)
                {
                    _logHelperSingleton = (IXVEVO.LogHelper.LogHelper)value;
                }
            }
        }
        public static IXVEVO.LogHelper.LogHelper LogHelperSingleton
        {
            get
            {
                if (_logHelperSingleton == null ) {
                    _logHelperSingleton = new LogHelper(IXVEVO.DeveloperSettings.DeveloperSettings.Default);
                    _logHelperSingleton.LogFileName = LogFilename + ".log";
                }
                return (IXVEVO.LogHelper.LogHelper)_logHelperSingleton;
            }
        }

        #region FormatUtils
        private static string FormatLogHeader()
        {
            return "(" + Environment.CurrentManagedThreadId.ToString() + ")\t";
        }

        private static string FormatIndent(int ind)
        {
            string indText = "";
            while (ind-- > 0)
                indText += "\t";
            return indText;
        }
        #endregion

        private static void WriteLine(string line)
        {
            LogHelperSingleton.LogInfo(Abstractions.LogLevel.Summary, line, false, null, null);

            if (LogToOutputWindow && TraceWriteLine != null)
                TraceWriteLine(line);

            foreach (var aux in AuxilliaryLoggers)
                aux.LogInfo(Abstractions.LogLevel.Summary, line, false, null, null);
        }

        public static bool LogToFile
        {
            get { return _logToFile; }
            set {
                _logToFile = value;

                // See if logging is either already enabled or being turned on.
                // We turn it on if it is enabled as well but we don't want to
                // kick off a process of accessing the folder before the folder
                // is possibly creaed. This assumes that value gets set either 
                // before create from the main process or later from the 
                // updatefw code.
                if (LogHelperSingleton.IsLoggingEnabled | value)
                {
                    _isBusyProcessingSettings = true;

                    Task.Run(async () =>
                    {
                        await LogHelperSingleton.DevSettings.CreateSettingsXml();
                        await LogHelperSingleton.DevSettings.UpdateLoggingEnabledValue(value);
                        _isBusyProcessingSettings = false;
                    }).ConfigureAwait(false);
                }
            }
        }

        public static string LogBasePath
        {
            get
            {
                return LogHelperSingleton.DevSettings.GetDeveloperSettingsFolder.Invoke();
            }
        }

        public static string LogFullPath
        {
            get
            {
                return Path.Combine(LogBasePath, LogFilename + ".log");
            }
        }
        public static Action<string> TraceWriteLine { get; set; }

        public static void Write(string format, params object[] args)
        {
            if (LogToFile || LogToOutputWindow) {
                WriteLine(FormatLogHeader() + FormatIndent(Indent[Environment.CurrentManagedThreadId]) + "  " + string.Format(format, args));
            }
        }

        public static void WriteHttpRequest(string method, string location)
        {
            if (LogToFile || LogToOutputWindow) {
                WriteLine(FormatLogHeader() + FormatIndent(Indent[Environment.CurrentManagedThreadId]) + "  HTTP " + method + " " + location);
            }
        }

        public static void WriteHttpResponse(string status, string headers)
        {
            if (LogToFile|| LogToOutputWindow) {
                var text = FormatLogHeader() + FormatIndent(Indent[Environment.CurrentManagedThreadId]) + "  Status code = " + status;
                if (LogHttpContent) {
                    text += headers;
                }
                WriteLine(text);
            }
        }

        public static void WriteHttpContent(string content)
        {
            if (LogToFile || LogToOutputWindow) {
                if (LogHttpContent) {
                    WriteLine(FormatLogHeader() + FormatIndent(Indent[Environment.CurrentManagedThreadId]) + "  " + content);
                }
            }
        }

        public static void WriteException(Exception e)
        {
            Write("(##) {0}: {1}\n     {2}", e.GetType().Name, e.Message, e.StackTrace);
            if (LogToFile) {
                Flush().ConfigureAwait(false);
            }
        }

        public static async Task ClearLogFile()
        {
            await LogHelperSingleton.ClearLog(false).ConfigureAwait(false);
        }

        public static async Task WaitForSettingsProcessed(int maxWait = 1000)
        {
            int delay = 50;     // milliseconds
            int loops = maxWait / delay;

            while (_isBusyProcessingSettings && (loops-- > 0) )
            {
                await Task.Delay(delay);
            }
        }

        public static async Task Flush()
        {
            await LogHelperSingleton.ForceSaveLog();
        }
        public static void RegisterAuxilliary(Abstractions.ILogHelper aux)
        {
            // Don't allow null references or the main singleton to be added
            if (aux != null && !AuxilliaryLoggers.Contains(aux) && !aux.Equals(LogHelperSingleton))
            {
                AuxilliaryLoggers.Add(aux);

                // Adding an auxilliary logger can enable file logging
                _logToFile = LogHelperSingleton.IsLoggingEnabled || aux.IsLoggingEnabled;
            }
        }

        public static void UnregisterAllAuxilliary()
        {
            AuxilliaryLoggers.Clear();

            // Remove all auxilliary auxillary loggers resetting loging back to what the main logger says
            _logToFile = LogHelperSingleton.IsLoggingEnabled;
        }
        private void Init(object caller, string method, string format, params object[] args)
        {
 
            if (LogToFile || LogToOutputWindow) {
                _entryTime = DateTime.Now;
                _tid = Environment.CurrentManagedThreadId;
                _ind = Indent[_tid]++;

                _line = "{0}\t";
                _line += FormatIndent(_ind);
                if (caller != null) {
                     _line += caller.GetType().FullName + ".";
                }
                _line += method + "\t" + string.Format(format, args).Replace("{", "{{").Replace("}", "}}");
                WriteLine(FormatLogHeader() + string.Format(_line, "(->)"));
            }

       }

        #region Private Members
        private int _ind;
        private int _tid;
        private DateTime _entryTime;
        #endregion

        #region IndentHelper
        private class IndentHelper
        {
            private readonly Dictionary<int, int> _ind;

            public IndentHelper(Dictionary<int, int> ind)
            {
                _ind = ind;
            }

            public int this[int id]
            {
                get
                {
                    lock (_ind)
                    {
                        if (!_ind.ContainsKey(id)) {
                            _ind.Add(id, 0);
                        }
                        return _ind[id];
                    }
                }

                set { lock (_ind) { _ind[id] = value; } }
            }
        }
        #endregion

        #region Disposable
        public Logging(object caller, string format, [CallerMemberName] string method = null, params object[] args)
        {
            Init(caller, method, format, args);
        }

        public Logging(object caller, [CallerMemberName] string method = null)
        {
            Init(caller, method, "");
        }

        public void Dispose()
        {
            if (LogToFile || LogToOutputWindow) {
                var elapsed = DateTime.Now - _entryTime;
                Indent[_tid]--;

                // The dispose can be called on another thread. 
                // In that case, update the indent for the _tid we've 
                // cached. Set _tid so we can pick it up when we print
                // out the log message.
                int dtid = Environment.CurrentManagedThreadId;
                if (dtid != _tid)
                {
                    Indent[dtid] = Indent[_tid];
                }

                _line += "  elapsed: {1:mm':'ss'.'fff}";
                WriteLine(FormatLogHeader() + string.Format(_line, "(<-)", elapsed));
            }
            GC.SuppressFinalize(this);
        }

        private string _line = "";
        #endregion
    }
#endif

}
