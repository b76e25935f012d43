using System;
using Talmevel.Common;
using Talmevel.Common.SafeTimer;

namespace Talmevel.Shared.Media.ProgressTracking
{
    /// <summary>
    /// A class for notifying callers of progress on a periodic basis.  It takes as input:
    /// 1) An object implementing ITaskProgress that defines a notion of current progress.
    /// 2) An interval at which to invoke callbacks.
    /// 3) A callback that takes in a double between 0 and 1 to define progress.
    /// </summary>
    public class ProgressNotifier : IDisposable
    {
        public delegate void NotificationCallbackDelegate(ProgressNotifier sender, double progress);

        public NotificationCallbackDelegate NotificationCallback { get; protected set; }
        public TimeSpan NotificationInterval { get; protected set; }
        public ITaskProgress Progress { get; protected set; }

        // Internal data structures and parameters
        protected SafeTimer SafeTimer;
        private object lockRoot = new object();

        public ProgressNotifier(ITaskProgress progress, NotificationCallbackDelegate callback, TimeSpan interval)
        {
            ChkArg.IsNotNull(progress, "progress");
            ChkArg.IsNotNull(callback, "callback");
            // The interval must be positive.
            ChkExpect.IsTrue(interval.Ticks > 0);

            this.Progress = progress;
            this.NotificationInterval = interval;
            this.NotificationCallback = callback;
        }

        /// <summary>
        /// Explicit implementation: callers dispose through IDisposable or a using statement.
        /// Disposal only stops the timer.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Stop();
        }

        public bool IsRunning
        {
            // Read without the lock, so the value may already be outdated when returned.
            get { return SafeTimer != null; }
        }

        protected void SafeTimerCallback()
        {
            // Properties are copied to locals so a concurrent change cannot swap them between the
            // null check and the call.
            ITaskProgress targetedProgress = this.Progress;
            NotificationCallbackDelegate callback = this.NotificationCallback;

            if (null != callback && null != targetedProgress)
            {
                double progress = targetedProgress.Progress;

                // Don't invoke when garbage is returned - the underlying tracker is still probably in some
                // default state.
                if (!double.IsNaN(progress) && progress >= 0.0 && progress <= 1.0)
                {
                    callback(this, progress);
                }
            }
        }

        public void Start()
        {
            lock (this.lockRoot)
            {
                // Calling Start again replaces the running timer, so only one timer fires
                // callbacks.
                this.SafeTimer?.Dispose();
                this.SafeTimer = new SafeTimer(this.SafeTimerCallback, this.NotificationInterval);
                this.SafeTimer.LogExceptions = false;
            }
        }

        public void Stop()
        {
            lock (this.lockRoot)
            {
                this.SafeTimer?.Dispose();
                this.SafeTimer = null;
            }
        }
    }
}
