/*
 * Counts free slots and queues TaskCompletionSource waiters when none are left, so callers await a
 * slot without blocking a thread. Release hands a slot straight to the oldest waiter, or adds it
 * back to the count when nobody waits. SetResult runs outside the lock, so resumed code never runs
 * while the lock is held. Example: with count 1, two waits leave count 0 and one waiter queued,
 * and one Release completes that waiter with the count still 0.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.HPAppSettings
{
    public class AsyncSemaphore
    {
        private int _currentCount;
        private readonly Task _completed = Task.FromResult(true);
        private readonly Queue<TaskCompletionSource<bool>> _waiters = new Queue<TaskCompletionSource<bool>>();

        public AsyncSemaphore(int initialCount)
        {
            if (initialCount < 0) throw new ArgumentOutOfRangeException("initialCount");
            _currentCount = initialCount;
        }

        public Task WaitAsync()
        {
            lock (_waiters)
            {
                if (_currentCount > 0)
                {
                    --_currentCount;
                    return _completed;
                }
                else
                {
                    var waiter = new TaskCompletionSource<bool>();
                    _waiters.Enqueue(waiter);
                    return waiter.Task;
                }
            }
        }

        public void Release()
        {
            TaskCompletionSource<bool> toRelease = null;
            lock (_waiters)
            {
                if (_waiters.Count > 0)
                    toRelease = _waiters.Dequeue();
                else
                    ++_currentCount;
            }
            if (toRelease != null)
                toRelease.SetResult(true);
        }
    }
}
