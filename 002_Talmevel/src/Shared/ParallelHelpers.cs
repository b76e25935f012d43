using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Talmevel.Shared
{
    /// <summary>
    /// Helpers for executing tasks in parallel
    /// </summary>
    public static class ParallelHelpers
    {
        /// <summary>
        /// Executes items in a BlockingCollection in parallel while items are added to the collection
        /// </summary>
        /// <typeparam name="T">The type of item in the collection</typeparam>
        /// <param name="collection">The collection to consume</param>
        /// <param name="parallelOptions">Options for passing to Parallel.ForEach</param>
        /// <param name="processItemFunc">The function to execute on each item in the collection</param>
        public static void ParallelWhileNotEmpty<T>(BlockingCollection<T> collection, ParallelOptions parallelOptions, Action<T> processItemFunc)
        {
            // OperationCanceledException is swallowed, so cancelling through parallelOptions
            // simply ends the loop early; any other exception from processItemFunc is still
            // rethrown by Parallel.ForEach wrapped in an AggregateException.
            try {
                // The consuming partitioner removes each item as it is taken and blocks while the
                // collection is empty, so this call only returns after CompleteAdding has been
                // called and the remaining items are drained.
                Parallel.ForEach(
                    collection.GetConsumingPartitioner(),
                    parallelOptions,                
                    item =>
                {
                    // Runs concurrently on several threads, so processItemFunc must be
                    // thread-safe.
                    processItemFunc(item);
                });
            } catch (OperationCanceledException) {
            }
        }

        /// <summary>
        /// Executes items in a BlockingCollection in parallel while items are added to the collection
        /// </summary>
        /// <typeparam name="T">The type of item in the collection</typeparam>
        /// <param name="collection">The collection to consume</param>
        /// <param name="threadCount">The number of threads to use</param>
        /// <param name="processItemFunc">The function to execute on each item in the collection</param>
        public static void ParallelWhileNotEmpty<T>(BlockingCollection<T> collection, int threadCount, Action<T> processItemFunc)
        {
            // The thread count is passed as MaxDegreeOfParallelism, where -1 means no limit and 0
            // or any other negative value makes the ParallelOptions setter throw.
            ParallelWhileNotEmpty(collection, new ParallelOptions{MaxDegreeOfParallelism = threadCount}, processItemFunc);
        }
    }
}
