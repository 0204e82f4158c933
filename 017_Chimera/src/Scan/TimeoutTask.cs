using System;
using System.Threading;
using System.Threading.Tasks;
using IXVEVO.LogHelper;

namespace HP.SwaggerServices
{
    /// <summary>
    /// Runs a task with a time limit.
    /// </summary>
    public static class TimeoutTask<T>
    {
        /// <summary>
        /// Returns the task's result, or, when it has not finished within timeoutMs, cancels cts (if
        /// given) and returns onTimeout(). The task itself is left to finish on its own.
        /// </summary>
        public static async Task<T> Create(Func<Task<T>> task, int timeoutMs, CancellationTokenSource cts, Func<T> onTimeout, string name)
        {
            var running = task();
            if (await Task.WhenAny(running, Task.Delay(timeoutMs)) == running)
            {
                return await running;
            }

            Logging.Write("{0} timed out after {1} ms", name, timeoutMs);
            cts?.Cancel();
            return onTimeout();
        }
    }
}
