namespace Talmevel.Shared.Media.ProgressTracking
{
    using System;

    /// <summary>
    /// Notifies on updates to a defined interval
    /// </summary>
    public class ProgressNotifier : IDisposable
    {
        private object lockRoot = new object();
        protected SafeTimer SafeTimer = null;
        public NotificationCallbackDelegate NotificationCallback { get; protected set; }
        public TimeSpan NotificationInterval { get; protected set;}
        public ITaskProgress Progress { get; protected set; }

        public delegate void NotificationCallbackDelegate(ProgressNotifier sender, double progress);

        public ProgressNotifier( ITaskProgress progress, NotificationCallbackDelegate callback, TimeSpan interval)
        {
            ChkArg.IsNotNull(progress);
            ChkArg.IsNotNull(callback);
            ChkExpect.IsTrue(interval.Ticks > 0);

            this.Progress = progress;
            this.NotificationInterval = interval;
            this.NotificationCallback = callback;
        }

        /// <summary>
        /// Dispose is explicit, so it is reached only through IDisposable or a using block.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Stop();
        }

        public bool IsRunning
        {
            // The timer reference doubles as the running flag, and it is read here without the
            // lock.
            get {return this.SafeTimer != null;}
        }

        protected void SafeTimerCallback()
        {
            ITaskProgress progress = this.Progress;
            NotificationCallbackDelegate callback = this.NotificationCallback;

            if ( callback != null && progress != null )
            {
                // Progress is read once so the range check and the callback see the same value.
                // NaN or values outside [0, 1] are skipped silently.
                double dProg = progress.Progress;
                if ( !double.IsNaN(dProg) && dProg >= 0 && dProg <= 1 )
                {
                    callback(this, dProg);
                }
            }
        }

        public void Start()
        {
            lock(this.lockRoot)
            {
                // Starting again restarts the timer, so there is never more than one timer per
                // notifier.
                this.StopWithoutLock();
                this.SafeTimer = new SafeTimer(this.SafeTimerCallback, this.NotificationInterval);
                // The SafeTimer will catch any exceptions thrown by the callback
                // and log at Error level.  This is a bad thing because the exception
                // will appear in "Service Errors" or "Error Log" and will be alerted
                // on every night by the license server, inducing many false positive
                // alerts.

                // Instead, disable logging exceptions and leave all error handling up
                // to the callback.
                this.SafeTimer.LogExceptions = false;
            }
        }

        public void Stop()
        {
            lock (this.lockRoot)
            {
                this.StopWithoutLock();
            }
        }

        private void StopWithoutLock()
        {
            if (this.SafeTimer != null)
            {
                this.SafeTimer.Dispose();
                this.SafeTimer = null;
            }
        }
    }
}
