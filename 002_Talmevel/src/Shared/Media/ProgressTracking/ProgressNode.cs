namespace Talmevel.Shared.Media.ProgressTracking
{
    using System.Collections.Concurrent;
    using System;
    using System.Linq;

    /// <summary>
    /// A node in a progress tracking hierarchy
    /// </summary>
    public class ProgressNode : ITaskProgress
    {
        /// <summary>
        /// The children of this node. Each item's progress can range from 0 (not started, or stopped) to 1 (finished).
        /// </summary>
        public readonly ConcurrentBag<ITaskProgress> Children = new ConcurrentBag<ITaskProgress>();

        /// <summary>
        /// Gets " progress: a double between between 0 and 1, inclusive.
        /// </summary>
        public double Progress
        {
            get
            {
                // This may actually change between consecutive calls because another thread could concurrently
                // change the progress state of a child and/or the children collection.  So, calculate it once and save
                // to ensure a consistent value.
                double progress = 0;

                double total = 0; // The "base" value
                double finished = 0; // The "higher" value
                foreach (ITaskProgress child in Children)
                {
                    double weight = child.ProgressWeight;
                    total += weight;

                    // add the weighted value
                    weight *= child.Progress;
                    finished += weight;
                }

                if (finished < 0 )
                {
                    throw new InvalidOperationException(string.Format("The finished weight for progress tracking should be a non-negative number.  Actual value is {0}.", finished));
                }

                if ( total < 0 )
                {
                    throw new InvalidOperationException(string.Format("The total weight for progress tracking should be a non-negative number.  Actual value is {0}.", total));
                }

                // With no children, or when every weight is zero, progress is 0 rather than NaN.
                if (total > 0)
                {
                    // A collection of Tasks multithreaded for speed will
                    // complain unless we check that Finished hasn't increased
                    // beyond the Total we have been able to measure.
                    progress = finished / total;
                    // The result is capped at 1, but it is not raised when finished is small,
                    // since the negative check above already throws.
                    if (progress > 1)
                    {
                        progress = 1;
                    }
                }

                return progress;
            }
        }
        

        /// <summary>
        /// Gets/Sets " the weight assigned to this item. This is only relevant when this item is part of a ProgressNode
        /// if this item is not part of a ProgressNode then this item is essentialy 100% complete and this value is insignificant
        /// </summary>
        public double ProgressWeight { get; set; }

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public ProgressNode()
        {
            // A default weight of 1 makes sibling nodes count equally unless another weight is
            // given.
            this.ProgressWeight = 1;
        }

        /// <summary>
        /// Constructor taking a weight as its only argument
        /// </summary>
        public ProgressNode(double weight)
        {
            this.ProgressWeight = weight;
        }
        #endregion

        #region methods
        /// <summary>
        /// Spawns a new child node with the given weight
        /// </summary>
        public ProgressNode CreateNode(double weight)
        {
            ProgressNode child = new ProgressNode(weight);
            // The child is added before it is returned, so its progress counts toward the parent
            // immediately, at 0.
            this.Children.Add(child);

            return child;
        }

        /// <summary>
        /// Spawns a new leaf node with the given weight
        /// </summary>
        public ProgressTracker CreateTracker(double weight)
        {
            ProgressTracker child = new ProgressTracker(weight);
            this.Children.Add(child);

            return child;
        }

        /// <summary>
        /// Not intended to be thread safe. Attempting to call when a bunch of other thread were simulatneously doing
        /// stuff with the children... The result probably wouldn't be what you expected at all.
        /// </summary>
        public void ThreadUnsafeClear()
        {
            ITaskProgress val;
            // This drains by repeated TryTake, and items added at the same time by other threads
            // may survive.
            while (this.Children.TryTake(out val))
            {
            }
        }
        #endregion
    }
}
