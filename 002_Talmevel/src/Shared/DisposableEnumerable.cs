using System.Collections;
using System.Collections.Generic;
namespace Talmevel.Shared
{
    /// <summary>
    /// An IDisposable enumerable. Will dispose all of the underlying items upon its disposal.
    /// </summary>
    public class DisposableEnumerable<T> : SafeDisposable, IEnumerable<T> where T: global::System.IDisposable
    {
        /// <summary>
        /// The base enumerable.
        /// </summary>
        public IEnumerable<T> BaseEnumerable { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pBase">The base enumerable.</param>
        public DisposableEnumerable(IEnumerable<T> pBase)
        {
            // The sequence is stored as given. Disposal enumerates it again later.
            BaseEnumerable = pBase;
        }

        /// <summary>
        /// Calls Dispose() on all contained objects.
        /// </summary>
        protected override void CleanupDisposableObjects()
        {
            // BaseEnumerable is enumerated again here. A lazily evaluated sequence would create
            // and dispose new items, not the ones handed out earlier. A null BaseEnumerable
            // throws.
            foreach (T i in BaseEnumerable)
            {
                global::System.IDisposable disposable = (global::System.IDisposable)i;
                // Each failure is swallowed so the remaining items are still disposed.
                try
                {
                    disposable.Dispose();
                }
                catch ///just be safe
                {
                }
            }
        }

        /// <summary>
        /// Cleans up unmanaged resources.
        /// </summary>
        protected override void CleanupUnmanagedResources()
        {
        }

        /// <summary>
        /// The enumerator.
        /// </summary>
        /// <returns>An IEnumerator.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            return BaseEnumerable.GetEnumerator();
        }

        /// <summary>
        /// The enumerator.
        /// </summary>
        /// <returns>An IEnumerator.</returns>
        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            return BaseEnumerable.GetEnumerator();
        }
    }
}
