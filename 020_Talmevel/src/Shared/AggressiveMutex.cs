using System;
using System.Threading;

namespace Talmevel.Shared
{
    /// <summary>
    /// The side of a named mutex that takes priority: WaitOne asks a <see cref="PassiveMutex"/> holder of the same name
    /// to give it up, then waits for it. Dispose releases it.
    /// </summary>
    public class AggressiveMutex : SafeDisposable
    {
        private readonly Mutex mutex;
        private readonly EventWaitHandle request;
        private bool owned;

        public AggressiveMutex(string name)
        {
            mutex = new Mutex(false, name);
            request = OpenRequestEvent(name);
        }

        public bool WaitOne()
        {
            request.Set();
            try
            {
                owned = mutex.WaitOne();
            }
            catch (AbandonedMutexException)
            {
                owned = true;
            }
            finally
            {
                request.Reset();
            }

            return owned;
        }

        /// <summary>
        /// The event through which the aggressive side asks for the mutex named name.
        /// </summary>
        internal static EventWaitHandle OpenRequestEvent(string name)
        {
            return new EventWaitHandle(false, EventResetMode.ManualReset, name + "_ReleaseRequest");
        }

        protected override void CleanupDisposableObjects()
        {
            if (owned)
            {
                mutex.ReleaseMutex();
                owned = false;
            }

            mutex.Dispose();
            request.Dispose();
        }
    }
}
