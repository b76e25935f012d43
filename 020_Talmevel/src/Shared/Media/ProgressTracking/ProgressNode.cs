using System;
using System.Collections.Concurrent;
using Talmevel.Common;

namespace Talmevel.Shared.Media.ProgressTracking
{
    /// <summary>
    /// Interface for tracking progressive operations that may comprise several steps.  To be added at build-time - see ProgressNode below.
    /// </summary>
    public interface ITaskProgress
    {
        /// <summary>
        /// The weight in the final progress calculation.  By default, this will be 1.0 (indicating an even distribution).
        /// </summary>
        double ProgressWeight { get; set; }

        /// <summary>
        /// The current progress, calculated relative to the task's total weight compared to the individual weights of each
        /// sub-task.
        /// 
        /// Should be between 0.0 and 1.0.
        /// </summary>
        double Progress { get; }
    }
    
    /// <summary>
    /// Behavior for <i>building</i> nodes in the progress tree.  The builder will be responsible for adding new progress trackers at build time.
    /// </summary>
    public interface IProgressNodeBuilder
    {
        ProgressTracker CreateTracker(double weight = 1);
        ProgressNode CreateNode(double weight = 1);
    }

    /// <summary>
    /// ProgressNode is meant to model operations that may be multi-step or comprised of multiple child operations.
    /// Each node has a defined weight which should be specified at build-time. Whenever children are to be modified, this should be done 
    /// thread-safely via the ThreadUnsafeClear (so as to minimize the frequency of thread-locking behavior).
    /// </summary>
    public class ProgressNode : ITaskProgress, IProgressNodeBuilder
    {
        /// <summary>
        /// Weighted average of child progress. Weights 1 and 3 with progress 0.5 and 1.0 give (0.5
        /// + 3.0) / 4 = 0.875. No children, or a total weight of 0, gives 0.
        /// </summary>
        public double Progress
        {
            get
            {
                double percentFinished = 0.0;
                double totalWeight = 0.0;
                double finishedWeight = 0.0;

                // Enumerating the ConcurrentBag works on a snapshot, so children added meanwhile
                // are picked up on the next read.
                foreach (var child in Children)
                {
                    double currentWeight = child.ProgressWeight;
                    double currentProgress = child.Progress;

                    totalWeight += currentWeight;
                    finishedWeight += (currentProgress * currentWeight);
                }

                ChkExpect.IsTrue(finishedWeight >= 0.0, $"The finished weight for progress tracking should be a non-negative number.  Actual value is {finishedWeight}.");
                ChkExpect.IsTrue(totalWeight >= 0.0, $"The total weight for progress tracking should be a non-negative number.  Actual value is {totalWeight}.");

                if (totalWeight != 0)
                {
                    percentFinished = finishedWeight / totalWeight;

                    // Since control flow may jump between threads while the tree is being updated,
                    // hold off on precision errors that may arise when progress nodes are added.
                    if (percentFinished > 1.0)
                    {
                        percentFinished = 1.0;
                    }
                }

                return percentFinished;
            }
        }

        public double ProgressWeight { get; set; }
        /// <summary>
        /// ConcurrentBag lets children be added from several threads. Order is not kept, which the
        /// weighted sum does not need.
        /// </summary>
        public readonly ConcurrentBag<ITaskProgress> Children = new ConcurrentBag<ITaskProgress>();

        /// <summary>
        /// Creates a ProgressNode with a uniform weight.
        /// </summary>
        public ProgressNode()
        {
            this.ProgressWeight = 1.0;
        }

        /// <summary>
        /// Creates a ProgressNode initialized with the given weight.
        /// </summary>
        /// <param name="weight">Weight to use for progress</param>
        public ProgressNode(double weight)
        {
            this.ProgressWeight = weight;
        }

        public ProgressTracker CreateTracker(double weight = 1)
        {
            var tracker = new ProgressTracker(weight);
            // The new tracker counts toward Progress at once with progress 0, which lowers the
            // current value until it advances.
            this.Children.Add(tracker);
            return tracker;
        }

        public ProgressNode CreateNode(double weight = 1)
        {
            var node = new ProgressNode(weight);
            this.Children.Add(node);
            return node;
        }

        /// <summary>
        /// This method is NOT thread-safe.  This should only be used in situations where the progress tree is ONLY
        /// being modified on one thread.
        /// </summary>
        public void ThreadUnsafeClear()
        {
            // TryTake empties the bag one item at a time. A child added on another thread during
            // the loop may or may not remain.
            ITaskProgress dummy;
            while (this.Children.TryTake(out dummy)) ;
        }
    }
}
