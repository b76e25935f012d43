using System;
using System.Threading;

namespace Talmevel.Shared
{
    /// <summary>
    /// A named system mutex that one process at a time holds, e.g. to run a single instance. IsOwned tells whether this
    /// instance got it. It is a named semaphore of one, since its holders may take it on one thread and give it up on
    /// another (the event-log uploader takes it in a timer's pass and gives it up when disposed); once the last handle
    /// to it is closed, it is free again.
    /// </summary>
    public class AppMutex : SafeDisposable
    {
        private Semaphore mutex;

        /// <param name="name">The mutex name, shared by every process that uses it.</param>
        /// <param name="waitForOwnership">Wait until the mutex is free; otherwise only try once.</param>
        public AppMutex(string name, bool waitForOwnership)
        {
            mutex = new Semaphore(1, 1, name);
            IsOwned = mutex.WaitOne(waitForOwnership ? Timeout.Infinite : 0);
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
                mutex.Release();
                IsOwned = false;
            }

            mutex.Dispose();
        }
    }
}
