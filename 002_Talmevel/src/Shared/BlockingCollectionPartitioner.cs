using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Security.Permissions;

namespace Talmevel.Shared
{
    /// <summary>
    /// Provides a mechanism for using dynamic partitioning on BlockingCollection{T}
    /// </summary>    
    /// <typeparam name="T"> The type of each item in the underlying collection</typeparam>
    public class BlockingCollectionPartitioner<T> : Partitioner<T>
    {
        // underlying blocking collection to perform dynamic partitioning on
        private BlockingCollection<T> m_collection;

        /// <summary>
        /// Public constructor that accepts an instance of a BlockingCollection{T} class
        /// </summary>
        /// <param name="collection"> Collection to partition </param>
        /// <exception cref="System.ArgumentNullException">The collection is null</exception>
        public BlockingCollectionPartitioner(BlockingCollection<T> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection cannot be null");
            }

            this.m_collection = collection;
        }
        /// <summary>
        /// Property that indicates if the current instance of the partitioner supports dynamic partitioning
        /// </summary>
        public override bool SupportsDynamicPartitions
        {
            get
            {
                // True, because every partition pulls from the same consuming enumerable and takes
                // items only as they become available.
                return true;
            }
        }

        /// <summary>
        /// Overridden method to generate static partitions
        /// </summary>
        /// <param name="partitionCount"> Number of partitions to return </param>
        /// <returns>An list of IEnumerator{T} containing an enumerator for each partition</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">Partition count is less than 1</exception>
        public override IList<IEnumerator<T>> GetPartitions(int partitionCount)
        {
            if (partitionCount < 1)
            {
                throw new System.ArgumentOutOfRangeException("partitionCount cannot be less than 1");
            }

            IEnumerable<T> dynamicPartitioner = this.GetDynamicPartitions();

            // Work is not pre-split. Each partition is its own consuming enumerator over the
            // shared collection, so an item goes to exactly one partition. For example, a count of
            // 4 gives 4 enumerators competing for items, each blocking until an item arrives or
            // adding is complete.
            return Enumerable.Range(0, partitionCount).Select(i => dynamicPartitioner.GetEnumerator()).ToArray();
        }

        /// <summary>
        /// Overridden method to return an instance of IEnumerable{T} that supports
        /// dynamic partitioning
        /// </summary>
        /// <returns></returns>        
        public override IEnumerable<T> GetDynamicPartitions()
        {
            // Items are removed as they are enumerated, and enumeration ends only after
            // CompleteAdding has been called and the collection is empty.
            return this.m_collection.GetConsumingEnumerable();
        }
    }
}
