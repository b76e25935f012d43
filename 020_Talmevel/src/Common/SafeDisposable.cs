using System;
using System.Threading;

namespace Talmevel.Common
{
    /// <summary>
    /// Dispose base: the first Dispose runs CleanupDisposableObjects then CleanupUnmanagedResources, once, whichever
    /// thread calls it; later calls do nothing.
    /// </summary>
    public abstract class SafeDisposable : IDisposable
    {
        private int disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the object unless it is null.
        /// </summary>
        public static void Dispose(IDisposable disposable)
        {
            disposable?.Dispose();
        }

        /// <summary>
        /// True when the object is null or has been disposed.
        /// </summary>
        public static bool IsDisposed(SafeDisposable disposable)
        {
            return disposable == null || Volatile.Read(ref disposable.disposed) != 0;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (Interlocked.Exchange(ref disposed, 1) != 0)
            {
                return;
            }

            if (disposing)
            {
                CleanupDisposableObjects();
            }

            CleanupUnmanagedResources();
        }

        /// <summary>
        /// Releases the managed objects this object owns.
        /// </summary>
        protected virtual void CleanupDisposableObjects()
        {
        }

        /// <summary>
        /// Releases handles and other resources outside the managed heap.
        /// </summary>
        protected virtual void CleanupUnmanagedResources()
        {
        }
    }
}
