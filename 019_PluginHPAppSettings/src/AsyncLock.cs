/*
 * Provides an awaitable mutual-exclusion lock on a one-slot AsyncSemaphore: callers await
 * LockAsync in a using block, and disposing the returned Releaser gives the slot back. When the
 * slot is free, LockAsync returns the cached _releaser task; otherwise a continuation builds a
 * Releaser once the queued wait completes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.HPAppSettings
{
    public class AsyncLock
    {
        private readonly AsyncSemaphore _semaphore;
        private readonly Task<Releaser> _releaser;

        public AsyncLock()
        {
            _semaphore = new AsyncSemaphore(1);
            _releaser = Task.FromResult(new Releaser(this));
        }

        public Task<Releaser> LockAsync()
        {
            lock (this)
            {
                var wait = _semaphore.WaitAsync();
                return wait.IsCompleted ?
                    _releaser :
                    wait.ContinueWith((_, state) => new Releaser((AsyncLock)state),
                        this, CancellationToken.None,
                        TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
            }
        }

        public struct Releaser : IDisposable
        {
            private readonly AsyncLock _toRelease;

            internal Releaser(AsyncLock toRelease) { _toRelease = toRelease; }

            public void Dispose()
            {
                lock (_toRelease)
                {
                    if (_toRelease != null)
                        _toRelease._semaphore.Release();
                }
            }
        }
    }
}
