using System.Collections.Concurrent;

namespace Talmevel.Shared
{
    /// <summary>
    /// Parallel extensions to the BlockingCollection to return a Parallel Partitioner
    /// </summary>
    public static class ParallelExtensions
    {
        /// <summary>
        ///  Extension method to get a Paritioner for a blocking collection
        /// </summary>
        /// <typeparam name="T">The type of the underlying collection</typeparam>
        /// <param name="collection">The blocking collection instance for which to return a partitioner</param>
        /// <returns>An instance of Partitioner for the blocking colleciton</returns>
        public static Partitioner<T> GetConsumingPartitioner<T>(this BlockingCollection<T> collection)
        {           
            // Typical use is Parallel.ForEach over the result, so workers consume items as they
            // arrive. A null collection throws ArgumentNullException from the partitioner
            // constructor.
            return new BlockingCollectionPartitioner<T>(collection);
        }
    }
}
