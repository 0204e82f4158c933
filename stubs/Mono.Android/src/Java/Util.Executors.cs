// Stand-in for the Android platform: java.util.concurrent executors and futures. A single-thread scheduled
// executor runs its tasks one at a time, in the order of their due time, on its own thread.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Runtime;

namespace Java.Util.Concurrent
{
    public interface IExecutor : IJavaObject
    {
        void Execute(Java.Lang.IRunnable command);
    }

    public interface IFuture : IJavaObject
    {
        bool IsCancelled { get; }
        bool IsDone { get; }
        bool Cancel(bool mayInterruptIfRunning);
        Java.Lang.Object Get();
        Java.Lang.Object Get(long timeout, TimeUnit unit);
    }

    public interface IRunnableFuture : Java.Lang.IRunnable, IFuture
    {
    }

    public interface IScheduledFuture : IFuture
    {
    }

    public interface IExecutorService : IExecutor
    {
        bool IsShutdown { get; }
        bool IsTerminated { get; }
        void Shutdown();
        IList<Java.Lang.IRunnable> ShutdownNow();
        bool AwaitTermination(long timeout, TimeUnit unit);
        IFuture Submit(Java.Lang.IRunnable task);
    }

    public interface IScheduledExecutorService : IExecutorService
    {
        IScheduledFuture Schedule(Java.Lang.IRunnable command, long delay, TimeUnit unit);
    }

    public class RejectedExecutionException : InvalidOperationException
    {
        public RejectedExecutionException(string message)
            : base(message)
        {
        }
    }

    public class ExecutionException : Exception
    {
        public ExecutionException(Exception cause)
            : base(cause?.Message, cause)
        {
        }
    }

    public static class Executors
    {
        public static IScheduledExecutorService NewSingleThreadScheduledExecutor() => new SingleThreadScheduledExecutor();
    }

    sealed class SingleThreadScheduledExecutor : Java.Lang.Object, IScheduledExecutorService
    {
        sealed class Task : Java.Lang.Object, IScheduledFuture
        {
            public Java.Lang.IRunnable Command;
            public long Due;
            public long Sequence;
            public readonly ManualResetEventSlim Finished = new ManualResetEventSlim();
            public Exception Error;
            public bool Cancelled;

            public bool IsCancelled => Cancelled;
            public bool IsDone => Finished.IsSet || Cancelled;

            public bool Cancel(bool mayInterruptIfRunning)
            {
                if (IsDone)
                    return false;
                Cancelled = true;
                return true;
            }

            public Java.Lang.Object Get()
            {
                // A cancelled task is skipped without setting Finished, so this waits forever (and
                // the timed Get throws TimeoutException), unlike Java, where get on a cancelled
                // future throws CancellationException.
                Finished.Wait();
                return Result();
            }

            public Java.Lang.Object Get(long timeout, TimeUnit unit)
            {
                if (!Finished.Wait(unit.ToTimeSpan(timeout)))
                    throw new TimeoutException();
                return Result();
            }

            Java.Lang.Object Result()
            {
                if (Error != null)
                    throw new ExecutionException(Error);
                return null;
            }
        }

        readonly object _lock = new object();
        readonly List<Task> _queue = new List<Task>();
        readonly Thread _thread;
        long _sequence;
        bool _shutdown;
        bool _terminated;

        public SingleThreadScheduledExecutor()
        {
            // A background thread does not keep the process alive, unlike the non-daemon threads
            // of Java's default thread factory, which are named "pool-N-thread-M" rather than by
            // this fixed name.
            _thread = new Thread(Work) { IsBackground = true, Name = "pool-thread" };
            _thread.Start();
        }

        public bool IsShutdown { get { lock (_lock) return _shutdown; } }
        public bool IsTerminated { get { lock (_lock) return _terminated; } }

        public void Execute(Java.Lang.IRunnable command) => Schedule(command, 0, TimeUnit.Milliseconds);

        public IFuture Submit(Java.Lang.IRunnable task) => Schedule(task, 0, TimeUnit.Milliseconds);

        public IScheduledFuture Schedule(Java.Lang.IRunnable command, long delay, TimeUnit unit)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));
            lock (_lock)
            {
                if (_shutdown)
                    throw new RejectedExecutionException("Executor has been shut down");
                var task = new Task { Command = command, Due = Environment.TickCount64 + (long)unit.ToTimeSpan(Math.Max(0, delay)).TotalMilliseconds, Sequence = _sequence++ };
                int i = _queue.Count;
                while (i > 0 && _queue[i - 1].Due > task.Due)
                    i--;
                _queue.Insert(i, task);
                Monitor.PulseAll(_lock);
                return task;
            }
        }

        /// <summary>No new tasks; the queued ones (delayed ones too) still run.</summary>
        public void Shutdown()
        {
            lock (_lock)
            {
                _shutdown = true;
                Monitor.PulseAll(_lock);
            }
        }

        public IList<Java.Lang.IRunnable> ShutdownNow()
        {
            lock (_lock)
            {
                // The task already running is not interrupted, unlike Java's shutdownNow, which
                // interrupts the worker thread; it runs to its end.
                _shutdown = true;
                var pending = _queue.ConvertAll(t => t.Command);
                _queue.Clear();
                Monitor.PulseAll(_lock);
                return pending;
            }
        }

        public bool AwaitTermination(long timeout, TimeUnit unit) => _thread.Join(unit.ToTimeSpan(timeout));

        void Work()
        {
            while (true)
            {
                Task next;
                lock (_lock)
                {
                    while (true)
                    {
                        if (_queue.Count == 0)
                        {
                            if (_shutdown)
                            {
                                _terminated = true;
                                return;
                            }
                            Monitor.Wait(_lock);
                            continue;
                        }
                        long wait = _queue[0].Due - Environment.TickCount64;
                        if (wait <= 0)
                            break;
                        Monitor.Wait(_lock, (int)Math.Min(wait, int.MaxValue));
                    }
                    next = _queue[0];
                    _queue.RemoveAt(0);
                }
                if (next.Cancelled)
                    continue;
                try
                {
                    next.Command.Run();
                }
                catch (Exception e)
                {
                    next.Error = e;
                }
                next.Finished.Set();
            }
        }
    }
}
