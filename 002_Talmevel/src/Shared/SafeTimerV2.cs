namespace Talmevel.Common.SafeTimer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Talmevel.Log.Application;

    /// <summary>
    /// Class for creating and managing a SafeTimerV2.
    /// </summary>
    public class SafeTimerV2
    {
        /// <summary>
        /// Gets the task which is created to encapsulate this timer.
        /// </summary>
        public Task Task { get; }

        /// <summary>
        /// Creates a new SafeTimerV2 which triggers the given Action. Schedules immediate execution.
        /// </summary>
        /// <param name="action">The action to execute safely per a timer interval.</param>
        /// <param name="period">The period of time between subsequent invocations of action.</param>
        /// <param name="cancellationToken">Interrupt this timer and let its executing thread cancel.</param>
        /// <param name="logException">Set to true to log exceptions else exceptions will be swallowed.</param>
        /// <param name="executeOnElapsedExceedingPeriod">Set to true to execute the next start delegate immediately if
        /// time elapsed exceeds the period.</param>
        /// <remarks>
        /// You may call cancellationToken.Cancel() when you wish to cancel execution.
        /// </remarks>
        public SafeTimerV2(Action action, TimeSpan period, CancellationToken cancellationToken, bool logException = false, bool executeOnElapsedExceedingPeriod = false)
            : this(WrapAction(action), period, cancellationToken, logException, executeOnElapsedExceedingPeriod)
        {
        }

        /// <summary>
        /// Creates a new SafeTimerV2 which triggers the given Action after an initial wait. Uses the default value for initialWait if initialWait is null.
        /// </summary>
        /// <param name="action">The action to execute safely per a timer interval.</param>
        /// <param name="period">The period of time between subsequent invocations of action.</param>
        /// <param name="initialWait">The time for which to wait before triggering the first execution of the action.</param>
        /// <param name="cancellationToken">Interrupt this timer and let its executing thread cancel.</param>
        /// <param name="logException">Set to true to log exceptions else exceptions will be swallowed.</param>
        /// <param name="executeOnElapsedExceedingPeriod">Set to true to execute the next start delegate immediately if
        /// time elapsed exceeds the period.</param>
        /// <remarks>
        /// You may call cancellationToken.Cancel() when you wish to cancel execution.
        /// </remarks>
        public SafeTimerV2(Action action, TimeSpan period, TimeSpan? initialWait, CancellationToken cancellationToken, bool logException = false, bool executeOnElapsedExceedingPeriod = false)
            : this(WrapAction(action), period, initialWait, cancellationToken, logException, executeOnElapsedExceedingPeriod)
        {
        }

        /// <summary>
        /// Creates a new SafeTimerV2 which triggers the given Func. Schedules immediate execution.
        /// </summary>
        /// <param name="func">The function delagate to execute safely per a timer interval.</param>
        /// <param name="period">The period of time between subsequent invocations of func.</param>
        /// <param name="cancellationToken">Interrupt this timer and let its executing thread cancel.</param>
        /// <param name="logException">Set to true to log exceptions else exceptions will be swallowed.</param>
        /// <param name="executeOnElapsedExceedingPeriod">Set to true to execute the next start delegate immediately if
        /// time elapsed exceeds the period.</param>
        /// <remarks>
        /// You may call cancellationToken.Cancel() when you wish to cancel execution.
        /// </remarks>
        public SafeTimerV2(Func<CancellationToken, Task> func, TimeSpan period, CancellationToken cancellationToken, bool logException = false, bool executeOnElapsedExceedingPeriod = false)
            : this(func, period, null, cancellationToken, logException, executeOnElapsedExceedingPeriod)
        {
        }

        /// <summary>
        /// Creates a new SafeTimerV2 which triggers the given Func after an initial wait. Uses the default value for initialWait if initialWait is null.
        /// </summary>
        /// <param name="func">The function delagate to execute safely per a timer interval.</param>
        /// <param name="period">The period of time between subsequent invocations of func.</param>
        /// <param name="initialWait">The time for which to wait before triggering the first execution of the func.</param>
        /// <param name="cancellationToken">Interrupt this timer and let its executing thread cancel.</param>
        /// <param name="logException">Set to true to log exceptions else exceptions will be swallowed.</param>
        /// <param name="executeOnElapsedExceedingPeriod">Set to true to execute the next start delegate immediately if
        /// time elapsed exceeds the period.</param>
        /// <remarks>
        /// You may call cancellationToken.Cancel() when you wish to cancel execution.
        /// </remarks>
        public SafeTimerV2(Func<CancellationToken, Task> func, TimeSpan period, TimeSpan? initialWait, CancellationToken cancellationToken, bool logException = false, bool executeOnElapsedExceedingPeriod = false)
        {
            // The loop runs on the thread pool. If the token is already cancelled here, Task.Run
            // never starts it and the task ends cancelled.
            this.Task = Task.Run(
                async () =>
                {
                    // A null initialWait means no delay at all, so the first invocation starts as
                    // soon as the task runs.
                    if (initialWait.HasValue)
                    {
                        // Cancellation during this wait throws TaskCanceledException, which ends
                        // the task as cancelled before any invocation.
                        await Task.Delay(initialWait.Value, cancellationToken).ConfigureAwait(false);
                    }

                    // The token is only polled between invocations. A running func stops early
                    // only if it watches the token itself.
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        // Only the invocation is timed, so the delay below puts starts roughly one
                        // period apart instead of adding a full idle period after each run.
                        var stopwatch = System.Diagnostics.Stopwatch.StartNew();
                        try
                        {
                            await func(cancellationToken).ConfigureAwait(false);
                        }
                        catch (Exception exception)
                        {
                            // Any cancellation exception ends the timer, even one not raised by
                            // this token. An AggregateException with no inner exceptions also
                            // matches, because All is true on an empty list.
                            if (exception is OperationCanceledException
                                || (exception is AggregateException aggrException && aggrException.InnerExceptions.All(ex => ex is OperationCanceledException)))
                            {
                                throw;
                            }

                            // Other exceptions are logged or swallowed and the loop goes on, so
                            // one failed invocation does not stop the schedule.
                            if (logException)
                            {
                                ApplicationLogger.LogSafe(EventDefinition.SafeTimer_InvokeCallback_Exception, exception);
                            }
                        }

                        stopwatch.Stop();

                        // A cancellation during this delay also ends the task as cancelled.
                        await Task.Delay(GetTimeToNextInvocation(stopwatch.Elapsed, period, executeOnElapsedExceedingPeriod), cancellationToken).ConfigureAwait(false);
                    }
                },
                cancellationToken);
        }

        /// <summary>
        /// Block this thread until task completion or timeout.
        /// </summary>
        /// <param name="timeout">The time that we're willing to wait to completed our task.</param>
        /// <returns>Returns false if the Task hasn't run to completion in the time specified by timeout</returns>
        /// <remarks>Should be used by creators of SafeTimerV2.</remarks>
        public bool Wait(TimeSpan timeout)
        {
            var gracefulShutDown = false;

            // Task.Wait returns false on timeout and throws AggregateException once the task is
            // cancelled or faulted. A cancelled task carries only cancellation exceptions, so it
            // counts as a graceful stop.
            try
            {
                gracefulShutDown = this.Task.Wait(timeout);
            }
            catch (AggregateException exception)
            {
                gracefulShutDown = exception.InnerExceptions.All(ex => ex is OperationCanceledException);
            }

            return gracefulShutDown;
        }

        /// <summary>
        /// Block this thread until all Tasks on timers complete (or were cancelled) or the timeout.
        /// </summary>
        /// <param name="timers">List of timers to whose Tasks we will wait.</param>
        /// <param name="timeout">The time that we're willing to wait to completed our task.</param>
        /// <returns>Returns false if the Task hasn't run to completion in the time specified by timeout.</returns>
        /// <remarks>Should be used by creators of SafeTimerV2.</remarks>
        public static bool WaitAll(IEnumerable<SafeTimerV2> timers, TimeSpan timeout)
        {
            var gracefulShutDown = false;

            // Task.WaitAll throws only after every task has finished, collecting all cancellations
            // and faults. The result is true only if each one was a cancellation. An empty set
            // returns true at once.
            try
            {
                gracefulShutDown = Task.WaitAll(timers.Select(timer => timer.Task).ToArray(), timeout);
            }
            catch (AggregateException exception)
            {
                gracefulShutDown = exception.InnerExceptions.All(ex => ex is OperationCanceledException);
            }

            return gracefulShutDown;
        }

        private static Func<CancellationToken, Task> WrapAction(Action action)
        {
            return ct =>
            {
                // Cancellation is checked once before each call. The action itself cannot see the
                // token and runs synchronously on the timer's pool thread.
                ct.ThrowIfCancellationRequested();
                action();
                return Task.CompletedTask;
            };
        }

        private static TimeSpan GetTimeToNextInvocation(TimeSpan elapsed, TimeSpan period, bool executeOnElapsedExceedingPeriod = false)
        {
            TimeSpan timeToNextInvocation;

            // Period 10 s, elapsed 3 s: wait 7 s. Elapsed 23 s with the flag off: wait 23 % 10 = 3
            // s. With the flag on: no wait.
            if (elapsed <= period)
            {
                timeToNextInvocation = period - elapsed;
            }
            else
            {
                if (executeOnElapsedExceedingPeriod)
                {
                    timeToNextInvocation = TimeSpan.Zero;
                }
                else
                {
                    // With a zero period and the flag off, the remainder is NaN and
                    // FromMilliseconds throws, which faults the timer task.
                    timeToNextInvocation = TimeSpan.FromMilliseconds(elapsed.TotalMilliseconds % period.TotalMilliseconds);
                }
            }

            return timeToNextInvocation;
        }
    }
}
