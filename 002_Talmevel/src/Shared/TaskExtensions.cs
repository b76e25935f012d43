using System;
using System.Linq;
using System.Threading.Tasks;

namespace Talmevel.Shared
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Waits to complete for the specified time period. Ignores OperationCanceledExceptions
        /// </summary>
        /// <param name="task"></param>
        /// <param name="timeout"></param>
        public static bool WaitAndIgnoreCancellation(this Task task, TimeSpan timeout)
        {
            bool completed = false;
            try
            {
                completed = task.Wait(timeout);
            }
            catch (AggregateException e)
            {
                // The exception is swallowed only when every inner exception is a cancellation;
                // any other failure is rethrown. A cancelled task therefore returns false, because
                // completed stays at its initial value.
                if (!e.InnerExceptions.All(delegate (Exception inner) { return inner is OperationCanceledException; }))
                {
                    throw;
                }
            }
            return completed;
        }

        /// <summary>
        /// Waits for the task to complete, however long it takes. Ignores OperationCanceledExceptions
        /// </summary>
        public static bool WaitAndIgnoreCancellation(this Task task)
        {
            return task.WaitAndIgnoreCancellation(System.Threading.Timeout.InfiniteTimeSpan);
        }
    }
}
