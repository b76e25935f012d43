using System;
using System.Threading;
using System.Threading.Tasks;

namespace Talmevel.Shared
{
    /// <summary>
    /// Runs asynchronous work to completion on the calling thread by starting it on the default
    /// thread-pool scheduler rather than the caller's context.
    /// </summary>
    public static class AsyncHelper
    {
        private static readonly TaskFactory _taskFactory = new
            TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);

        /// <summary>
        /// This is used to convert from Async task to sync task.
        /// TaskFactory -> Start does manage context switching automatically.
        /// </summary>
        public static TResult RunSync<TResult>(Func<Task<TResult>> func) => _taskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();

        /// <summary>
        /// Same as the generic overload; exceptions from the task are rethrown as they are, not
        /// wrapped in an AggregateException.
        /// </summary>
        public static void RunSync(Func<Task> func) => _taskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
    }
}
