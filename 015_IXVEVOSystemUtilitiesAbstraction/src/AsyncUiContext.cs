/*
 * Runs delegates on a captured SynchronizationContext, normally the UI thread's, and returns a
 * task that reports their outcome. The context is taken from SynchronizationContext.Current by
 * Init and kept once non-null, so it belongs to whichever thread first calls Init or
 * ExecuteOnUiThread. Create captures it immediately on the calling thread, while Default starts
 * without one. Both overloads post the delegate and complete a TaskCompletionSource with true, or
 * with the thrown exception. They return false only when no context can be captured.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using IXVEVO.LogHelper.Abstractions;

namespace IXVEVO.SystemUtilities.Abstractions
{
    public class AsyncUiContext
    {
        /// <summary>
        /// Built without calling Init, so its context is captured lazily by the first
        /// ExecuteOnUiThread caller's thread.
        /// </summary>
        public static AsyncUiContext Default = new AsyncUiContext();
        SynchronizationContext _context;
        public ILogHelper Logger { get; set; }

        private AsyncUiContext()
        {
            _context = null;
        }

        public static AsyncUiContext Create()
        {
            var asyncUiContext = new AsyncUiContext();
            asyncUiContext.Init();
            return asyncUiContext;
        }

        #region methods
        public bool Init(ILogHelper logger = null)
        {
            // A null argument keeps the logger already set instead of clearing it.
            Logger = logger ?? Logger;
            this._context = this._context ?? SynchronizationContext.Current;
            return _context != null;
        }

        public async Task<bool> ExecuteOnUiThread(Action actionFunction)
        {
            if (actionFunction == null)
            {
                throw new ArgumentNullException("actionFunction");
            }

            // Init reads SynchronizationContext.Current of the calling thread; a thread without
            // one, such as a thread-pool thread, leaves _context null, and the action is not run.
            if (_context == null && !Init())
            {
                Logger?.LogError("Failed to get UI context");
                return false;
            }

            var taskSource = new TaskCompletionSource<bool>();
            // A pool thread posts the action and then blocks on the event, so this await returns
            // only after the action has finished on the context thread.
            await Task.Run(() =>
            {
                using (var done = new ManualResetEventSlim(false))
                {
                    _context.Post(delegate
                    {
                        try
                        {
                            actionFunction();
                            taskSource.SetResult(true);
                        }
                        catch (Exception e)
                        {
                            Logger?.LogException($"Exception in ExecuteOnUiThread stackTrace:{e.StackTrace}", e);
                            taskSource.SetException(e);
                        }
                        // Set runs after both the success and the exception path, so the Wait
                        // below is always released once the delegate has run.
                        done.Set();
                    }, null);
                    done.Wait();
                }
            });
            return await taskSource.Task;
        }

        public async Task<bool> ExecuteOnUiThread(Func<Task> actionFunction)
        {
            if (actionFunction == null)
            {
                throw new ArgumentNullException("actionFunction");
            }

            if (_context == null && !Init())
            {
                Logger?.LogError("Failed to get UI context");
                return false;
            }

            var taskSource = new TaskCompletionSource<bool>();
            // The posted delegate is async, so Post returns at the first await; completion is
            // signalled only through taskSource.
            _context.Post(async delegate
            {
                try
                {
                    await actionFunction();
                    taskSource.SetResult(true);
                }
                catch (Exception e)
                {
                    Logger?.LogException($"Exception in ExecuteOnUiThread stackTrace:{e.StackTrace}", e);
                    taskSource.SetException(e);
                }
            }, null);
            return await taskSource.Task;
        }

        #endregion
    }
}
