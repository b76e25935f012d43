/*
 * An exception that carries an integer failure substate with its message. The two-argument
 * constructor chains to the three-argument one with a null inner exception, and only that
 * constructor sets the substate.
 */
namespace Talmevel.Tasks.Common
{
    using System;

    [Serializable]
    public class TaskWorkerException : Exception
    {
        public int FailureSubstate { get; private set; }

        public TaskWorkerException(string message, int failureSubstate)
            : this(message, failureSubstate, null)
        {
        }

        public TaskWorkerException(string message, int failureSubstate, Exception innerException)
            : base(message, innerException)
        {
            this.FailureSubstate = failureSubstate;
        }
    }
}
