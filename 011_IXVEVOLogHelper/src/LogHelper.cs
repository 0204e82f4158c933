/*
 * Buffers log lines in memory and appends them to a main log file in the developer-settings folder
 * and, for entries flagged for OOBE, to a second file in OobeLogFolder. Each public Log* call
 * funnels into LogLine, which formats a LogItem on a pool thread and adds it under _lockObject to
 * one or both lists. LogLine flushes a list through SaveLog or SaveOobeLog once it holds more than
 * ten items. Those save methods snapshot and clear the list, then SaveInternal appends the text
 * while holding a per-file-name semaphore that ClearLogInternal, DisplayLog and CopyInternal also
 * take. After a save, StartTimer keeps a three-second background loop flushing leftovers until a
 * tick passes with no save, and InitializeLog should run first because it initializes the settings
 * the enabled flags read and archives any previous log file.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.IO;
using System.Threading;
using System.Linq;
using IXVEVO.DeveloperSettings.Abstractions;
using System.Text;

namespace IXVEVO.LogHelper
{
    /// <summary>
    /// Implements ILogHelper; nothing reaches disk until the needed names are set, because every
    /// file operation returns early on an empty file name or folder (LogFileName for the main log,
    /// OobeLogFileName and OobeLogFolder for the OOBE file).
    /// </summary>
    public class LogHelper : Abstractions.ILogHelper
    {
        /// <summary>
        /// Settings may be null: the flags then fall back to their defaults and SaveLog,
        /// SaveOobeLog, ClearLog and DisplayLog return early. The OOBE file name and folder stay
        /// null until a caller assigns them.
        /// </summary>
        public LogHelper(IXVEVO.DeveloperSettings.Abstractions.IDeveloperSettings developerSettings)
        {
            LogFileName = "default.log";
            _log = new List<LogItem>();
            _oobeLog = new List<LogItem>();
            _developerSettings = developerSettings;
        }
        /// <summary>
        /// Read from the settings on every call, so a change there takes effect on the next log
        /// line; false when there are no settings.
        /// </summary>
        public bool IsLoggingEnabled
        {
            get { return _developerSettings?.IsLoggingEnabled ?? false; }
        }

        public bool IsOobeLoggingEnabled
        {
            // we default this one to true since this is suppose to be
            // writting out the oobe log files and hence will only be
            // running early in set up, not on a user's started machine.
            get { return _developerSettings?.IsOobeLoggingEnabled ?? true; }
        }

        public int MaxLogLevel
        {
            // Upper bound for the level filter in LogLine; defaults to 10 when there are no
            // settings.
            get { return _developerSettings?.MaxLogLevel ?? 10; }
        }

        public string LogFileName { get; set; }
        public string OobeLogFileName { get; set; }
        public string OobeLogFolder { get; set; }

        /// <summary>
        /// Exposes the settings object so Logging can create the settings XML and update the
        /// enabled flag through it.
        /// </summary>
        public IXVEVO.DeveloperSettings.Abstractions.IDeveloperSettings DevSettings
        {
            get
            {
                return _developerSettings;
            }
        }
        /// <summary>
        /// Initializes the settings before IsLoggingEnabled and IsOobeLoggingEnabled are read,
        /// since both flags come from them. For each enabled log, an existing folder means the
        /// previous log file is archived into a timestamped copy; a missing folder is created
        /// instead and nothing is archived.
        /// </summary>
        public async Task InitializeLog()
        {

            if (_developerSettings != null )
            {
                await _developerSettings.Initialize(null, null);

                // NOTE: if we are forced to use disable and use the tasks on the 
                // same thread we can interleave this copy and some logging for a potentially
                // faster startup.
                if (IsLoggingEnabled)
                {
                    // Runs the folder check and copy on the thread pool; the outer await still
                    // waits for it to finish before the OOBE step starts.
                    await Task.Run(async () =>
                    {
                        string folder = _developerSettings.GetDeveloperSettingsFolder();

                        if (Directory.Exists(folder))
                            await CopyInternal(false).ConfigureAwait(false);
                        else
                            Directory.CreateDirectory(folder);

                    }).ConfigureAwait(false);
                }

                // OobeLogFolder must already be assigned when this runs, otherwise the OOBE
                // archive and folder creation are skipped.
                if (IsOobeLoggingEnabled && !String.IsNullOrEmpty(OobeLogFolder))
                {
                    await Task.Run(async () =>
                    {
                        string folder = OobeLogFolder;

                        if (Directory.Exists(folder))
                            await CopyInternal(true).ConfigureAwait(false);
                        else
                            Directory.CreateDirectory(folder);

                    }).ConfigureAwait(false);
                }
            
            }

        }

        #region Public API
        /// <summary>
        /// The indent grows before the line is logged, so the Enter line and everything until the
        /// matching LogExit print one level deeper. Example: from the initial single space, one
        /// LogEnter makes it three spaces.
        /// </summary>
        public void LogEnter(string msg, bool inOobeLog = false, [System.Runtime.CompilerServices.CallerFilePath] string file = null, [CallerMemberName]string method = null)
        {
            lock (indentLock)
            {
                indent += "  ";
                LogLine(Abstractions.LogLevel.Enter, msg, inOobeLog, file, method);
            }

        }

        /// <summary>
        /// Logs first and then shrinks the indent, so the Exit line prints at the same depth as its
        /// Enter line. The length check keeps at least the initial single space: three spaces
        /// become one, but one stays one.
        /// </summary>
        public void LogExit(string msg, bool inOobeLog = false, [System.Runtime.CompilerServices.CallerFilePath] string file = null, [CallerMemberName]string method = null)
        {
            lock (indentLock)
            {
                LogLine(Abstractions.LogLevel.Exit, msg, inOobeLog, file, method);

                // remove the last two spaces off
                int cnt = indent.Length;
                if (cnt > 2)
                    indent = indent.Remove(cnt - 2);
            }
        }

        public void LogError(string msg, bool inOobeLog = false, [System.Runtime.CompilerServices.CallerFilePath] string file = null, [CallerMemberName]string method = null)
        {
            LogLine(Abstractions.LogLevel.Error, msg, inOobeLog, file, method);
        }

        /// <summary>
        /// async void, so callers cannot await the save or observe its failures. The message gets
        /// the exception's Message and its HResult in hexadecimal, where a negative HResult prints
        /// as eight hex digits; a null exception is logged with a placeholder text instead of
        /// throwing.
        /// </summary>
        public async void LogException(string msg, Exception e, bool inOobeLog = false, [System.Runtime.CompilerServices.CallerFilePath] string file = null, [CallerMemberName]string method = null)
        {
            LogLine(Abstractions.LogLevel.Exception, msg + " : " + ((e != null) ? e.Message + " e.HResult:" + e.HResult.ToString("X"): "(null exception passed in)" ), inOobeLog, file, method);
            await ForceSaveLog(inOobeLog);   // Exceptions and errors always cause a log save
        }

        /// <summary>
        /// startTime must be a DateTime.Now.Ticks value taken earlier, counted in 100-nanosecond
        /// ticks. Example: a difference of 15,000,000 ticks logs "1500 ms 1.5 s".
        /// </summary>
        public void LogTiming(string msg, long startTime, bool inOobeLog = false, [System.Runtime.CompilerServices.CallerFilePath] string file = null, [CallerMemberName]string method = null)
        {
            long deltaTicks = DateTime.Now.Ticks - startTime;

            TimeSpan ts = new TimeSpan(deltaTicks);
            LogLine(Abstractions.LogLevel.Timing, msg + " " + ts.TotalMilliseconds + " ms " + ts.TotalSeconds + " s", inOobeLog, file, method);
        }

        /// <summary>
        /// Lets the caller pick any level; the entry is still filtered against MaxLogLevel in
        /// LogLine.
        /// </summary>
        public void LogInfo(Abstractions.LogLevel level, string msg, bool inOobeLog = false, [System.Runtime.CompilerServices.CallerFilePath] string file = null, [CallerMemberName]string method = null)
        {
            LogLine(level, msg, inOobeLog, file, method);

        }

        /// <summary>
        /// Writes only the selected buffer; the other list keeps its items until its own save or
        /// the timer loop.
        /// </summary>
        public async Task ForceSaveLog(bool saveOobeLog = false)
        {
            if (saveOobeLog)
                await SaveOobeLog();
            else
                await SaveLog();

        }

        /// <summary>
        /// Always truncates the main log file, and the OOBE file as well when requested; does
        /// nothing without settings.
        /// </summary>
        public async Task ClearLog(bool oobeLog = false)
        {
            if (_developerSettings == null )
                return;

            await ClearLogInternal(LogFileName, _developerSettings.GetDeveloperSettingsFolder());

            if (oobeLog)
                await ClearLogInternal(OobeLogFileName, OobeLogFolder);

        }

        /// <summary>
        /// Truncates the file to zero length rather than deleting it, and only if it already
        /// exists; an empty name or folder returns at once.
        /// </summary>
        private async Task ClearLogInternal(string logFileName, string folder)
        { 
            if( String.IsNullOrEmpty(logFileName) || String.IsNullOrEmpty(folder))
                return;

            SemaphoreSlim semaphore = null;

            try {
                // GetSemaphore is keyed by file name alone, so files with the same name in
                // different folders share one lock.
                semaphore = GetSemaphore(logFileName);
                await semaphore.WaitAsync().ConfigureAwait(false);
            }
            catch (Exception) {
                // silently fail 
            }

            // If getting or waiting on the semaphore threw, the clear is skipped entirely instead
            // of running without the lock.
            if (semaphore != null) {

                await Task.Run(() =>
                {
                    try
                    {

                        var logFilePath = Path.Combine(folder, logFileName);
                        if (File.Exists(logFilePath))
                        {
                            using (FileStream streamWrite = File.Open(logFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                            {
                                streamWrite.SetLength(0);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // silently fail, nothing we can do right now
                    }
                    finally
                    {
                        // Released in finally so a failed truncate does not leave later saves of
                        // this file waiting forever.
                        semaphore.Release();
                    }
                }
                );
            }
                
        }
        /// <summary>
        /// Reads the whole main log under its semaphore and passes the file path plus the text,
        /// prefixed by lines giving the enabled flag and MaxLogLevel, to displayAction. If the file
        /// does not exist the action is not called; if reading fails it is called with an empty
        /// path and only the two header lines.
        /// </summary>
        public async Task DisplayLog(Action<string,string> displayAction)
        {
            if (_developerSettings == null )
                return;

            if (String.IsNullOrEmpty(LogFileName))
                return;

            SemaphoreSlim semaphore = null;

            try
            {
                semaphore = GetSemaphore(LogFileName);
                await semaphore.WaitAsync().ConfigureAwait(false);
            }
            catch (Exception)
            {
                // silently fail 
            }

            if (semaphore != null)
            {
                await Task.Run(async () =>
                {
                    // The header lines are built before the read so they can still be shown when
                    // reading fails.
                    string contents = "LoggingEnabled is " + IsLoggingEnabled.ToString() + "\n";
                    contents += "MaxLogLevel is " + MaxLogLevel + "\n";

                    try
                    {
                       
                        var folder = _developerSettings.GetDeveloperSettingsFolder();
                        var logFilePath = Path.Combine(folder, LogFileName);
                        if (File.Exists(logFilePath))
                        {
                            using (FileStream stream = File.OpenRead(logFilePath))
                            {
                                stream.Seek(0, SeekOrigin.Begin);
                                // The buffer is sized from the stream length, so the entire file
                                // is held in memory and decoded as UTF-8 in one step.
                                byte[] bytes = new byte[stream.Length];
                                await stream.ReadAsync(bytes, 0, bytes.Length);
                                string filebytes = Encoding.UTF8.GetString(bytes);
                                contents += filebytes; 
                                displayAction?.Invoke(logFilePath,contents);
                            }
                            
                        }
                    }
                    catch (Exception e)
                    {
                        // silently fail, nothing we can do right now
                        displayAction?.Invoke(String.Empty, contents);
                    }
                    finally
                    {
                        semaphore.Release();
                    }
                }
                );
            }
        }
        #endregion

        #region Copy
        /// <summary>
        /// Archives the current log: its bytes are appended to a new file whose name inserts
        /// "_savedAt_" and the local time before the extension, then the original is truncated.
        /// Example: "default.log" becomes "default_savedAt_&lt;time&gt;.log" in the same folder.
        /// Any exception is swallowed so a failed copy never breaks logging.
        /// </summary>
        private async Task CopyInternal(bool copyOobeLog)
        {
            string logFileName = (copyOobeLog) ? OobeLogFileName : LogFileName;
            string folder = (copyOobeLog) ? OobeLogFolder : _developerSettings.GetDeveloperSettingsFolder();

            if (String.IsNullOrEmpty(logFileName) || String.IsNullOrEmpty(folder))
                return;

            SemaphoreSlim semaphore = null;

            try
            {
                semaphore = GetSemaphore(logFileName);
                await semaphore.WaitAsync().ConfigureAwait(false);

                // Typically, this copy is happening on logLoad so, we don't
                // want the log to fail if the location to save doesn't readily
                // exist - moving forward this shouldn't matte many more times.

                string logFileNameWithoutExtension = Path.GetFileNameWithoutExtension(logFileName);
                string logExtension = Path.GetExtension(logFileName);
                
                // The FFF specifier drops trailing zero fractions, so the name length can vary; if
                // a file of that name already exists, the seek to its end below appends to it.
                string newFile = logFileNameWithoutExtension + "_savedAt_" + DateTime.Now.ToString("yyyy-MM-dd--HH-mm-ss-FFF") + logExtension;

                var newFilePath = Path.Combine(folder, newFile);
                var logFilePath = Path.Combine(folder, logFileName);
                if (File.Exists(logFilePath))
                {
                    // Opened ReadWrite because the original is truncated through this same stream
                    // once the copy has been written.
                    using (FileStream streamRead = File.Open(logFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    {
                        using (FileStream streamWrite = File.Open(newFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                        {

                            streamRead.Seek(0, SeekOrigin.Begin);
                            byte[] readbytes = new byte[streamRead.Length];
                            await streamRead.ReadAsync(readbytes, 0, readbytes.Length);
                            string filebytes = Encoding.UTF8.GetString(readbytes);

                            streamWrite.Seek(0, SeekOrigin.End);
                            byte[] bytes = Encoding.UTF8.GetBytes(filebytes);
                            streamWrite.Write(bytes, 0, bytes.Length);

                            // Nuke the old one only if we succceed
                            streamRead.SetLength(0);
                        }
                    }
                    // Sets the truncated original's write time to the moment of archiving.
                    File.SetLastWriteTime(logFilePath, DateTime.Now);
                }

            }
            catch (Exception e)
            {
                // silently fail, don't really want to fail on a log  if we can't copy over
            }
            finally
            {
                if( semaphore != null)      // semaphore could be null if we hit an execption in GetSemapahor().
                    semaphore.Release();
            }
        }

        /// <summary>
        /// Runs at most one background flush loop at a time, tracked by static flags shared by all
        /// instances. If a loop is already running, the call only sets bRepeat so the loop runs one
        /// more three-second tick. Because SaveLog and SaveOobeLog call this after every save, a
        /// tick that writes anything re-arms the loop; it ends after a tick during which no save
        /// happened.
        /// </summary>
        void StartTimer(bool oobeLog = false)
        {
            if (!bWithinOnLoopTick)
            {
                bWithinOnLoopTick = true;

                // Not awaited: the caller returns immediately while the loop runs on the thread
                // pool.
                Task.Run(async () =>
                {


                    do {
                        id++;
                        // wait until loop timer finishes, then call OnLoopTick
                        await Task.Delay(3000);

                        // if bRepeat is true during OnLoopTick(), then call it again!!
                        bRepeat = false;
                        // Each tick flushes both logs, so a loop started for one log also
                        // saves entries buffered for the other.
                        await OnLoopTick(false);
                        await OnLoopTick(true);
                    } while (bRepeat);

                    bWithinOnLoopTick = false;

                });
            }
            else {
                bRepeat = true;
            }
        }

        /// <summary>
        /// Saves the buffer selected by oobeLog only when it holds items, so an empty tick causes
        /// no file access and no further StartTimer call.
        /// </summary>
        private async Task OnLoopTick(bool oobeLog = false) {

            bool normalTimeout = false;
            bool oobeTimeout = false;

            lock (_lockObject)
            {
                if (!oobeLog && _log.Count > 0)
                {
                    normalTimeout = true;
                }

                if (oobeLog && _oobeLog.Count > 0)
                {
                    oobeTimeout = true;
                }
            }


            // At most one flag can be true for a given call, so ForceSaveLog(oobeTimeout) selects
            // the matching buffer.
            if (normalTimeout | oobeTimeout)
                await ForceSaveLog(oobeTimeout);
        }
        #endregion


        #region Private Impelemntation Helpers

        /// <summary>
        /// Returns the single SemaphoreSlim with count 1 for a file name, creating it on first use
        /// under a lock on the dictionary; entries are never removed.
        /// </summary>
        private SemaphoreSlim GetSemaphore(string filename)
        {
            lock (_semaphores)
            {
                if (_semaphores.ContainsKey(filename))
                    return _semaphores[filename];

                SemaphoreSlim semaphore = new SemaphoreSlim(1);
                _semaphores.Add(filename, semaphore);

                return semaphore;
            }
        }

        /// <summary>
        /// Snapshots and clears the main buffer under _lockObject, so LogLine can keep adding while
        /// the text is written outside the lock. Each item is formatted by LogItem.ToString into
        /// one line. StartTimer runs even when nothing was written, which keeps the flush loop
        /// alive while saves keep happening.
        /// </summary>
        private async Task SaveLog()
        {
            if (_developerSettings == null)
                return;

            if (!IsLoggingEnabled)
                return;


            var sb = new System.Text.StringBuilder();
            IList<LogItem> logItems = new List<LogItem>();
            lock (_lockObject) {
                logItems = _log.ToList();
                _log.Clear();
            }

            // Turn into string
            foreach (var logItem in logItems)
                sb.Append(logItem);

            if (sb.Length > 0)
                await SaveInternal(sb, false);

            StartTimer(false);
        }

        /// <summary>
        /// Same steps as SaveLog, applied to the OOBE buffer and ending in the same shared timer.
        /// </summary>
        private async Task SaveOobeLog()
        {
            if (_developerSettings == null)
                return;

            if (!IsOobeLoggingEnabled)
                return;


            var sb = new System.Text.StringBuilder();
            IList<LogItem> logItems = new List<LogItem>();
            lock (_lockObject)
            {
                logItems = _oobeLog.ToList();
                _oobeLog.Clear();
            }

            // Turn into string
            foreach (var logItem in logItems)
                sb.Append(logItem);

            if (sb.Length > 0)
                await SaveInternal(sb, true);

            StartTimer(true);
        }

        /// <summary>
        /// Appends the text as UTF-8 at the end of the chosen file, creating the file, but not its
        /// folder, when missing. Write failures are swallowed; the caller has already removed these
        /// items from its buffer and they are not put back.
        /// </summary>
        private async Task SaveInternal(System.Text.StringBuilder sb, bool saveOobeLog)
        {
            string logFileName = (saveOobeLog) ? OobeLogFileName : LogFileName;
            string folder = (saveOobeLog) ? OobeLogFolder : _developerSettings.GetDeveloperSettingsFolder();
            if (string.IsNullOrEmpty(logFileName) || String.IsNullOrEmpty(folder))
                return;

            SemaphoreSlim semaphore = null;

            try
            {
                semaphore = GetSemaphore(logFileName);
                await semaphore.WaitAsync().ConfigureAwait(false);
            }
            catch (Exception e) {
                // silently fail
            }

            // When the semaphore could not be acquired, the write is skipped rather than run
            // without the per-file lock.
            if (semaphore != null) { 

                await Task.Run(() =>
                    {
                        try
                        {
                            if (sb.Length > 0)
                            {
                                try
                                {
                                    using (FileStream streamWrite = File.Open(Path.Combine(folder, logFileName), FileMode.OpenOrCreate, FileAccess.ReadWrite))
                                    {
                                        streamWrite.Seek(0, SeekOrigin.End);
                                        byte[] bytes = Encoding.UTF8.GetBytes(sb.ToString());
                                        streamWrite.Write(bytes, 0, bytes.Length);
                                    }
                                }
                                catch (Exception e)
                                {
                                    // silently fail, cant do anything right now
                                }
                            }
                        }
                        catch (UnauthorizedAccessException e)
                        {
                            // silently fail, cant do anything right now
                        }
                        catch (Exception e)
                        {
                            // silently fail, cant do anything right now
                        }
                        finally
                        {
                            semaphore.Release();
                        }
                    }
                    ).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Maps a level to a nine-character tag such as "( ----&gt; )" so the columns line up; any
        /// level without a case gets the blank tag.
        /// </summary>
        private string EnumToString(Abstractions.LogLevel id)
        {
            string str;
            switch (id) {
                case Abstractions.LogLevel.Enter:
                    str = LogItem.ENTER_STRING;
                    break;
                case Abstractions.LogLevel.Error:
                    str = LogItem.ERROR_STRING;
                    break;
                case Abstractions.LogLevel.Exception:
                    str = LogItem.EXCEPTION_STRING;
                    break;
                case Abstractions.LogLevel.Exit:
                    str = LogItem.EXIT_STRING;
                    break;
                case Abstractions.LogLevel.Expanded:
                    str = LogItem.EXPANDED_STRING;
                    break;
                case Abstractions.LogLevel.Summary:
                    str = LogItem.SUMMARY_STRING;
                    break;
                case Abstractions.LogLevel.Verbose:
                    str = LogItem.VERBOSE_STRING; 
                    break;
                case Abstractions.LogLevel.Timing:
                    str = LogItem.TIMING_STRING;
                    break;
                default:
                    str = LogItem.UNKNOWN_STRING;
                    break;
            }
            return str;
        }

        /// <summary>
        /// async void and fire-and-forget: the calling Log* method returns before the item is built
        /// or buffered, and exceptions inside never reach the caller. The thread context and thread
        /// id are captured before Task.Run because the work inside runs on a pool thread.
        /// </summary>
        private async void LogLine(Abstractions.LogLevel id, string msg, bool inOobeLog, string file, string method)
        {

            if( !IsLoggingEnabled && !IsOobeLoggingEnabled)
                return;

            // A non-null SynchronizationContext is labelled "UiThread"; the other label is padded
            // to the same eight characters.
            string ctx = SynchronizationContext.Current != null ? "UiThread" : " other  ";
            string tid = Environment.CurrentManagedThreadId.ToString();

            await Task.Run(async () =>

            {
                 // Compares the level's GetHashCode result with MaxLogLevel; the entry is kept
                 // only when that result is not above the maximum.
                 if (MaxLogLevel >= id.GetHashCode()) { 

                    // Timestamp uses hh, a 12-hour clock with no AM/PM marker, and Module is
                    // LogFileName even for items bound for the OOBE file.
                    var logItem = new LogItem
                    {
                        Timestamp = DateTime.Now.ToString("hh:mm:ss.fff"),
                        Module =  LogFileName,
                        Id = indent + EnumToString(id),
                        Msg = "Ctx:" + ctx +  "|" + GetBaseName(file)+":"+ method + "|TID:" + tid +  "|\t" + msg
                    };

                    // Grab the filename for exceptions in general
                    if( id == Abstractions.LogLevel.Exception && !String.IsNullOrEmpty(file) )
                         logItem.Msg += "(file: " + file + ")";

                    // Flags are decided under the lock and acted on after it, so the file writes
                    // happen outside the lock. A list is flushed once it holds more than ten
                    // items, that is, when the eleventh arrives.
                    bool saveNow = false;
                    bool saveOobeNow = false;

                    lock (_lockObject) {

                        // The semaphore for persisting the data is mostly to work around the idea the mobile platforms
                        // aren't usually reading from it or running multiple instances which are competing for the
                        // resource - an exception of our CAs however
                        //
                        // However, in our current configuration, our log load is not necessarily the highest priority 
                        // thread, so we can run out of memory if we don't keep our caches smaller and persist them more
                        // frequently than I would like.

                        if (IsLoggingEnabled)
                           _log.Add(logItem);

                        // An item goes into _oobeLog only when the caller flagged it and OOBE
                        // logging is on; it is also in _log whenever main logging is on, so it can
                        // be written to both files.
                        if (IsOobeLoggingEnabled & inOobeLog)
                           _oobeLog.Add(logItem);

                        // Currently, the CA's are not calling into FlushLog, which causes
                        // the log to only be persisted on exceptions, app-restarts/update-complete, etc.
                        // until this is resolved, we need to flush more frequently to ensure we don't take
                        // up all our available memory for the log items - making the App unstable.

                        // Now, we seem to be  having exceptions with the log creation, so making sure this gets set within the lock.

                        if( _log.Count > 10 )
                            saveNow = true;

                        if( _oobeLog.Count > 10 )
                            saveOobeNow = true;
                    }

                    Task t = null;
                    Task tOobe = null;

                    if (saveNow)
                        t = SaveLog();

                    if (saveOobeNow)
                        tOobe = SaveOobeLog();

                    // Both saves are started before either is awaited, so the two files can be
                    // written at the same time.
                    if (t != null || tOobe != null )
                    {
                        if (t == null)
                            await tOobe;
                        else if (tOobe == null)
                            await t;
                        else
                            await Task.WhenAll(t, tOobe);
                    }
                 }


            });

        }


        #region FileLineNumberHelpers
        /// <summary>
        /// Strips the last extension and the directory part from a caller file path. Example:
        /// "C:\src\Foo.cs" loses ".cs", the last separator sits at index 6, and "Foo" remains. A
        /// separator found only at index 0 is kept, so "/Foo.cs" yields "/Foo".
        /// </summary>
        private string GetBaseName(string file)
        {
            if (String.IsNullOrEmpty(file))
                return string.Empty;

            string filewithoutExtension = file;
            string withoutDirectory = file;

            // Trim the extension
            int extIndex = -1;
            int pathStartIndex = -1;

            extIndex = file.LastIndexOf('.');
            if (extIndex >= 0)
                filewithoutExtension = file.Remove(extIndex);

            // Trim any preceeding directories now
            pathStartIndex = filewithoutExtension.LastIndexOfAny(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });

            if (pathStartIndex > 0)
                withoutDirectory = filewithoutExtension.Remove(0, pathStartIndex + 1);

            return withoutDirectory;
        }
        #endregion
        #endregion

        /// <summary>
        /// Pending main-log items, read and changed only under _lockObject.
        /// </summary>
        private readonly List<LogItem> _log;
        /// <summary>
        /// Pending OOBE items, also guarded by _lockObject.
        /// </summary>
        private readonly List<LogItem> _oobeLog;
        private readonly IDeveloperSettings _developerSettings;
        /// <summary>
        /// One semaphore per log file name, guarded by locking this dictionary in GetSemaphore.
        /// </summary>
        private readonly Dictionary<string, SemaphoreSlim> _semaphores = new Dictionary<string, SemaphoreSlim>();
        /// <summary>
        /// Guards both buffers, including the count checks in LogLine and OnLoopTick.
        /// </summary>
        private readonly object _lockObject = new object();

        /* Mini class for the ToString() handling */
        class LogItem {
            public string Id;
            public string Module;
            public string Msg;
            public string Timestamp;
            public const string EXCEPTION_STRING = "(!!EXC!!)";
            public const string ERROR_STRING = "(!!ERR!!)";
            public const string SUMMARY_STRING = "( ISum  )";
            public const string EXPANDED_STRING = "( IExp  )";
            public const string VERBOSE_STRING = "( IVerb )";
            public const string ENTER_STRING = "( ----> )";
            public const string EXIT_STRING = "( <---- )";
            public const string TIMING_STRING = "( TIME  )";
            public const string UNKNOWN_STRING = "(       )";

            private const string NEW_LINE = "\r\n";

            public override string ToString()
            {
                // Produces Module::Timestamp, a tab, "- ", the indented level tag, a tab, the
                // message and CRLF, so each item is exactly one line in the file.
                return Module + "::" + Timestamp + "\t- " + Id + "\t" + Msg + NEW_LINE;
            }
        }


        // indent log statements accounting for the nested calls
        #region Private members

        private readonly object indentLock = new object();

        /// <summary>
        /// Static, so the Enter/Exit nesting depth is shared by every LogHelper instance, while
        /// indentLock belongs to each instance.
        /// </summary>
        private static string indent = " ";

        /// <summary>
        /// Incremented once per pass of the flush loop in StartTimer.
        /// </summary>
        private static int id = -1;
        private static bool bRepeat = false;
        /// <summary>
        /// Static loop state for StartTimer, shared by all instances: bWithinOnLoopTick marks a
        /// running flush loop and bRepeat asks it for one more tick.
        /// </summary>
        private static bool bWithinOnLoopTick = false;
        #endregion

        #region ALL UNIMPLEMENTED....

        /// <summary>
        /// Completes immediately without reading the OOBE file or invoking displayAction.
        /// </summary>
        public Task DisplayOobeLog(Action<string, string> displayAction)
        {
            return Task.FromResult(0);
        }

        #endregion
    }

}
