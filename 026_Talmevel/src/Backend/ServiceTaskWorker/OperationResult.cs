using System;

namespace Talmevel.Backend.ServiceTaskWorker
{
    /// <summary>
    /// Outcome of one operation of a service task (a transcode by an IExternalTranscoder): success, or failure with its
    /// exception and, where the operation names one, the sub-state it failed in.
    /// </summary>
    public class OperationResult
    {
        public bool OperationSucceeded { get; private set; }

        public Exception Ex { get; private set; }

        public int? FailureSubState { get; private set; }

        public static OperationResult SucceededOperation()
        {
            return new OperationResult { OperationSucceeded = true };
        }

        public static OperationResult FailedOperation(Exception ex, int? failureSubState = null)
        {
            return new OperationResult { OperationSucceeded = false, Ex = ex, FailureSubState = failureSubState };
        }
    }
}
