using System;
using System.Windows.Threading;
using System.Threading;

namespace Talmevel.Shared
{
    /// <summary>
    /// Wrapper for DispatcherTimer. C# timers are at risk of firing while the
    /// process is being shut down, and if the object they are calling into
    /// has been disposed, bad things will happen.
    /// </summary>
    public class SafeDispatcherTimer : SafeDisposable
    {
        protected DispatcherTimer systemTimer;
        protected Action callback;

        public SafeDispatcherTimer(Action callback, TimeSpan period)
        {
            this.callback = callback;

            // A DispatcherTimer belongs to the Dispatcher of the thread that creates it. Ticks run
            // on that thread, so construct this object on a thread with a running dispatcher.
            systemTimer = new DispatcherTimer();
            systemTimer.Interval = period;
            systemTimer.Tick += InvokeCallback;

            // Starting in the constructor means the first tick comes one period later, with no
            // call to Start needed.
            systemTimer.Start();
        }

        /// <summary>
        /// Method that handles calling back the callback. Needed so we can intercept the call and
        /// make sure no exceptions bubble up to the process and kill it.
        /// </summary>
        /// <param name="sender">Unused.</param>
        /// <param name="e">Unused.</param>
        protected void InvokeCallback(Object sender, EventArgs e)
        {
            // With a zero timeout, a tick that arrives while the callback is still running, for
            // example through a nested message loop, is skipped rather than queued. The lock
            // object is the callback delegate itself.
            if (!Monitor.TryEnter(callback, 0))
            {
                return;
            }
            try
            {
                callback();
            }
            catch
            {
                // If the call back throws swallow it so the process doesn't die
            }
            finally
            {
                Monitor.Exit(callback);
            }
        }

        protected override void CleanupDisposableObjects()
        {
            if (systemTimer != null)
            {
                systemTimer.Stop();
                // Removing the handler drops the timer's reference to this object, so nothing
                // calls back after cleanup.
                systemTimer.Tick -= InvokeCallback;
            }
        }

        protected override void CleanupUnmanagedResources()
        {
        }
    }
}
