using System;
using System.Threading;

namespace Talmevel.Shared
{
    /// <summary>
    /// A named system mutex that one process at a time holds, e.g. to run a single instance. IsOwned tells whether this
    /// instance got it.
    /// </summary>
    public class AppMutex : SafeDisposable
    {
        private Mutex mutex;

        /// <param name="name">The mutex name, shared by every process that uses it.</param>
        /// <param name="waitForOwnership">Wait until the mutex is free; otherwise only try once.</param>
        public AppMutex(string name, bool waitForOwnership)
        {
            mutex = new Mutex(false, name);
            try
            {
                IsOwned = mutex.WaitOne(waitForOwnership ? Timeout.Infinite : 0);
            }
            catch (AbandonedMutexException)
            {
                // The previous owner ended without releasing it; the mutex now belongs to this instance.
                IsOwned = true;
            }
        }

        public bool IsOwned { get; private set; }

        /// <summary>
        /// Gives the mutex up (when owned) and closes it.
        /// </summary>
        public void Release()
        {
            Dispose();
        }

        protected override void CleanupDisposableObjects()
        {
            if (IsOwned)
            {
                mutex.ReleaseMutex();
                IsOwned = false;
            }

            mutex.Dispose();
        }
    }
}
