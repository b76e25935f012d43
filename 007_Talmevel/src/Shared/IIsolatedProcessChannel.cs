using System;
using System.Linq;
using System.ServiceModel;

namespace Talmevel.Shared
{
    /// <summary>
    /// T is the type of result the child returns through ChildSuccess.
    /// </summary>
    [ServiceContract]
    public interface IIsolatedProcessChannel<T>
    {
        /// <summary>
        /// Must be called from child processes to inform the parent that the child failed. (Usually from the
        /// global error handler.)
        /// </summary>
        /// <param name="e">The exception th crashed the process, preferably an AppGenExceptionBase instance.</param>
        [OperationContract]
        void ChildFailed(Exception e);

        /// <summary>
        /// Must be called from child processes to return a result to the parent.
        /// </summary>
        /// <param name="result">The value the process was expected to return</param>
        [OperationContract]
        void ChildSuccess(T result);

        /// <summary>
        /// Can be used by either the parent or the child to verify the child process is still running. No response is provided (or required.)
        /// If this method times out, the assumption is the chil has crashed.
        /// </summary>
        [OperationContract]
        DateTime Ping();
    }
}
