using System;
using System.Threading;
using Talmevel.Log.Application;

namespace Talmevel.Common.SafeTimer
{
    /// <summary>
    /// A thread-pool timer whose callbacks never overlap and never let an exception escape to the
    /// process.
    /// </summary>
    public class SafeTimer : SafeDisposable
    {
        ////////////////////////////////////////////////////////////////////////////////////////////////
        // This is a threading timer. Let me explain what that means for those of you that haven't done
        // threading in C#. When we demand the timer, it promptly dispatches a call to the callback in a
        // separate thread of execution. The caller's thread serves no further role, and rejoins the
        // thread pool (of threads spun off for this sole function).
        //
        // This is dangerous because timers need to avoid being invoked while they're already being
        // invoked. So we use Monitor.TryEnter to rule out this possibility (and early exit).
        ////////////////////////////////////////////////////////////////////////////////////////////////

        public delegate void TimerCallback();

        protected Timer systemTimer = null;
        protected TimerCallback callback = null;
        public bool LogExceptions { get; set; }

        public SafeTimer(TimerCallback callback, TimeSpan period)
        {
            this.callback = callback;
            // The callback is assigned before the Timer is created, because a zero due time can
            // fire on a pool thread at once.
            this.systemTimer = new Timer(InvokeCallback, null, TimeSpan.Zero, period);
        }

        public SafeTimer(TimerCallback callback, TimeSpan period, TimeSpan initialWait)
        {
            this.callback = callback;
            this.systemTimer = new Timer(InvokeCallback, null, initialWait, period);
        }

        /// <summary>
        /// Waits up to timeoutSecs for a running callback to finish. Zero or a negative value
        /// disposes the timer without waiting.
        /// </summary>
        public void Shutdown(int timeoutSecs = 0)
        {
            DisposeTimer(timeoutSecs);
        }

        /// <summary>
        /// Method that handles calling back the callback. Needed so we can intercept the call and
        /// make sure no exceptions bubble up to the process and kill it.
        /// </summary>
        /// <param name="arg">Unused.</param>
        protected void InvokeCallback(object arg)
        {
            // try to enter this
            if (!Monitor.TryEnter(callback, 0))
            {
                // A tick that finds the previous run still holding the lock is dropped, not
                // queued. For example, with a 1 s period and a callback that takes 2.5 s, the
                // ticks at 1 s and 2 s do nothing.
                return;
            }

            try
            {
                callback();
            }
            catch (Exception exception)
            {
                // Exceptions are swallowed either way. LogExceptions, false by default, only
                // decides whether they are logged.
                if (this.LogExceptions)
                {
                    ApplicationLogger.LogSafe(EventDefinition.SafeTimer_InvokeCallback_Exception, exception);
                }
            }
            finally
            {
                Monitor.Exit(callback);
            }
        }

        protected override void CleanupDisposableObjects()
        {
            DisposeTimer(0);  // note that this doesn't wait at all, and can potentially land you in the uncomfortable position of reaping a callback while it's referring to something you've cleaned up...
        }

        protected override void CleanupUnmanagedResources(){}

        protected void DisposeTimer(int timeoutSecs)
        {
            if (systemTimer != null)
            {
                if (timeoutSecs <= 0)
                {
                    systemTimer.Dispose();  // no guarantee it's actually shut down, so anyone holding onto callback might cause problems later...
                }
                else
                {
                    // there's some chance the last firing has already occurred, but it's trivial
                    WaitHandle handle = new EventWaitHandle(false, EventResetMode.ManualReset);
                    // The handle is signalled once pending callbacks have finished. The wait is
                    // timeoutSecs * 1000 ms, so 5 gives 5000 ms, and it returns at the timeout
                    // even if a callback is still running. Values above 2,147,483 seconds overflow
                    // int.
                    systemTimer.Dispose(handle);
                    handle.WaitOne(timeoutSecs * 1000);
                }
                // Clearing the field makes a second call a no-op, for example Dispose after
                // Shutdown.
                systemTimer = null;
            }
        }
    }
}
