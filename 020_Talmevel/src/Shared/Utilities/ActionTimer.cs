using System;
using System.Diagnostics;
using Talmevel.Common;

namespace Talmevel.Shared.Utilities
{
    /// <summary>
    /// Use to time methods or other blocks of code
    /// </summary>
    public class ActionTimer : SafeDisposable
    {
        /// <summary>
        /// Receives the time from construction to disposal.
        /// </summary>
        public delegate void OnActionCompleteCallback(TimeSpan duration);

        private Stopwatch stopwatch;
        private string name;

        protected OnActionCompleteCallback callback;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Identifier for what is being timed</param>
        /// <param name="callback">
        /// Callback to be invoked on instance disposal.  
        /// Callback must not execute for more than one second.
        /// </param>
        public ActionTimer(string name = null, OnActionCompleteCallback callback = null)
        {
            this.name = name;

            if (callback != null)
            {
                this.callback = callback;
            }

            this.stopwatch = new Stopwatch();
            // Timing starts in the constructor, so wrap the timed block in a using statement.
            this.stopwatch.Start();
        }

        /// <summary>
        /// Cleanup since we are disposing
        /// </summary>
        protected override void CleanupDisposableObjects()
        {
        }

        /// <summary>
        /// Cleanup since we are being disposed
        /// </summary>
        protected override void CleanupUnmanagedResources()
        {
            this.stopwatch.Stop();
            // Without a callback, disposal only stops the stopwatch and the measured time is
            // discarded.
            if (this.callback != null)
            {
                this.callback(this.stopwatch.Elapsed);
            }
        }
    }
}
