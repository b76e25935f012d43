using System.Collections.Generic;

namespace Talmevel.Data.Core
{
    /// <summary>
    /// Holds the resources of a batch request that were processed successfully and those that failed.
    /// </summary>
    public class BatchResult<T>
    {
        /// <summary>
        /// The resources(s) that were successfully processed by the batch request
        /// </summary>
        public IEnumerable<T> Succeeded
        {
            // Defaults to null, so callers must not assume an empty sequence when a producer
            // leaves it unset.
            get;
            set;
        }

        /// <summary>
        /// The resource(s) that failed to process of the batch request
        /// </summary>
        public IEnumerable<ErrorResult<T>> Failed
        {
            // Each failure carries its own source item, so a caller can pair errors with inputs
            // without relying on order.
            get;
            set;
        }
    }

    /// <summary>
    /// Base class for the results of a resource processed in a batch request that was <b>not</b> processed successfully.
    /// </summary>
    public class ErrorResult<T>
    {
        /// <summary>
        /// A ResultCode field indicates the failure reason
        /// </summary>
        public ResultCode ResultCode
        {
            // The result code is set per failed item, so one batch can mix different failure
            // reasons.
            get;
            set;
        }

        /// <summary>
        /// The Message field may contain additional details about the failure
        /// </summary>
        public string Message
        {
            get;
            set;
        }

        /// <summary>
        /// The source resource that failed to process.
        /// </summary>
        public T Source
        {
            get;
            set;
        }
    }
}
