using System;
using System.Threading.Tasks;

namespace Talmevel.Common.Tasks
{
    public static class TaskSchedulers
    {
        /// <summary>
        /// For CPU-heavy work such as encoding: concurrent tasks run at most one per processor, and an exclusive task
        /// runs alone.
        /// </summary>
        public static ConcurrentExclusiveSchedulerPair HeavyProcess { get; } =
            new ConcurrentExclusiveSchedulerPair(TaskScheduler.Default, Environment.ProcessorCount);
    }
}
