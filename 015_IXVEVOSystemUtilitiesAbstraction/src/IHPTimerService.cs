/*
 * Contract for a service that runs async activity functions on a period. CreateActivity wraps a
 * function with its period and an optional CancellationTokenSource, and RemoveActivity takes one
 * out of Activities. Before Run, an activity can be given a start condition and an end condition.
 * Each is either a predicate polled with a parameter at a period, a ManualResetEventSlim, or a
 * fixed duration. State and the Started, Completed, Cancelled and OnException events report its
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXVEVO.SystemUtilities.Abstractions
{
    /// <summary>
    /// The order follows an activity's life, from waiting before Run through executing or suspended
    /// to completed.
    /// </summary>
    public enum TimerActivityState { WaitingToStart, Started, Executing, Suspended, Completed }
    public interface IHPTimerActivity : IDisposable
    {
        event EventHandler Cancelled;
        event EventHandler Completed;
        event EventHandler Started;
        event EventHandler<Exception> OnException;

        TimerActivityState State { get; }

        void ConfigureEnd(Func<object, bool> condition, object parameter, TimeSpan period);
        void ConfigureEnd(Func<object, Task<bool>> condition, object parameter, TimeSpan period);
        void ConfigureEnd(ManualResetEventSlim ev);
        void ConfigureEnd(TimeSpan duration);

        bool ConfigureStart(Func<object, bool> condition, object parameter, TimeSpan period, CancellationToken ct);
        bool ConfigureStart(Func<object, Task<bool>> condition, object parameter, TimeSpan period, CancellationToken ct);
        bool ConfigureStart(ManualResetEventSlim ev, CancellationToken ct);
        bool ConfigureStart(TimeSpan duration, CancellationToken ct);

        void Run();
    }

    public interface IHPTimerService : IDisposable
    {
        IHPTimerActivity CreateActivity(Func<Task> activityFunc, TimeSpan period, CancellationTokenSource cts = null, bool endOnActivityException = false);
        void RemoveActivity(IHPTimerActivity activity);

        IEnumerable<IHPTimerActivity> Activities { get; }

    }
}
