using System;
using System.Threading;

namespace Talmevel.Shared
{
    /// <summary>
    /// The side of a named mutex that gives way: it holds the mutex only until an <see cref="AggressiveMutex"/> of the
    /// same name asks for it. Its own thread owns the system mutex, because a mutex must be released by the thread that
    /// took it and a request can come at any time.
    /// </summary>
    public class PassiveMutex : SafeDisposable
    {
        private readonly string name;
        private readonly AutoResetEvent releaseCommand = new AutoResetEvent(false);
        private readonly object sync = new object();
        private Thread holder;

        public PassiveMutex(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Waits for the mutex, or until cancel is signalled. Once it is held, a request from an AggressiveMutex (or
        /// PassiveReleaseMutex) calls onRelease with this mutex and then releases it.
        /// </summary>
        /// <returns>True when the mutex is now held.</returns>
        public bool WaitOne(ReleaseSignalDelegate onRelease, WaitHandle cancel)
        {
            var acquired = new ManualResetEvent(false);
            var result = false;
            var thread = new Thread(() =>
            {
                using (var mutex = new Mutex(false, name))
                using (EventWaitHandle request = AggressiveMutex.OpenRequestEvent(name))
                {
                    try
                    {
                        result = WaitHandle.WaitAny(new[] { mutex, cancel }) == 0;
                    }
                    catch (AbandonedMutexException)
                    {
                        result = true;
                    }

                    acquired.Set();
                    if (!result)
                    {
                        return;
                    }

                    // Released on a request or by PassiveReleaseMutex: either way the holder is told (the
                    // release signal passes the released mutex back).
                    WaitHandle.WaitAny(new WaitHandle[] { releaseCommand, request });
                    onRelease?.Invoke(this);

                    mutex.ReleaseMutex();
                }
            }) { IsBackground = true, Name = "PassiveMutex " + name };

            lock (sync)
            {
                holder = thread;
                releaseCommand.Reset();
                thread.Start();
            }

            acquired.WaitOne();
            acquired.Dispose();
            return result;
        }

        /// <summary>
        /// Gives the held mutex up without a request. The holding thread calls onRelease and then releases it; this
        /// does not wait for that, as onRelease may need what the caller holds.
        /// </summary>
        public void PassiveReleaseMutex()
        {
            Thread thread;
            lock (sync)
            {
                thread = holder;
                holder = null;
            }

            if (thread != null)
            {
                releaseCommand.Set();
            }
        }

        protected override void CleanupDisposableObjects()
        {
            PassiveReleaseMutex();
            releaseCommand.Dispose();
        }
    }
}
