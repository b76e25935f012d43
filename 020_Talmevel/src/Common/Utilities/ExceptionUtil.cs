/*
 * Decides whether an exception means cancellation, looking through AggregateException wrappers
 * recursively so nested aggregates count too; a null exception gives false.
 */
using System;
using System.Linq;
using System.Threading;

namespace Talmevel.Common.Utilities
{
    public static class ExceptionUtil
    {
        public static bool IsOperationCanceled(this Exception ex)
        {
            bool isCanceled = false;

            if (ex is AggregateException)
            {
                var ae = ex as AggregateException;
                // All returns true on an empty InnerExceptions, so an aggregate with no inner
                // exceptions counts as canceled.
                if (ae.InnerExceptions.All(a => IsOperationCanceled(a)))
                {
                    isCanceled = true;
                }
            }
            else if (ex is OperationCanceledException)
            {
                isCanceled = true;
            }

            return isCanceled;
        }

        /// <summary>
        /// Like the extension overload, but an OperationCanceledException only counts when its
        /// token equals target.
        /// </summary>
        public static bool IsOperationCanceled(Exception ex, CancellationToken target)
        {
            bool isCanceled = false;

            if (ex is AggregateException ae)
            {
                if (ae.InnerExceptions.All(a => IsOperationCanceled(a, target)))
                {
                    isCanceled = true;
                }
            }
            else if (ex is OperationCanceledException e && e.CancellationToken == target)
            {
                isCanceled = true;
            }

            return isCanceled;
        }
    }
}
