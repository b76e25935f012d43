using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Standard service result object
    /// All service methods must return this object
    /// </summary>
    [DataContract]
    public enum TaskServiceResult : int
    {
        /// <summary>
        /// Task update succeeded 
        /// </summary>
        [EnumMember]
        Succeeded = 0,

        /// <summary>
        /// Task was not found
        /// </summary>
        [EnumMember]
        TaskNotFound = 1,

        /// <summary>
        /// Service failed to obtain an exclusive lock to make the requested update to the task
        /// </summary>
        [EnumMember]
        Locked = 2,

        /// <summary>
        /// The service was unable to update the task and has left the job in an unrecoverable, not-started state
        /// </summary>
        [EnumMember]
        CriticalFailure = 3,

        /// <summary>
        /// Every value is an EnumMember, so adding one changes the service contract and clients
        /// must be updated to accept it.
        /// </summary>
        [EnumMember]
        JobAlreadyComplete = 4,

        /// <summary>
        /// Task has failed too frequently and cannot be retried
        /// </summary>
        [EnumMember]
        RetryLimitExceeded = 5,

        /// <summary>
        /// Thrown when the requested state transition is invalid.
        /// </summary>
        [EnumMember]
        InvalidStateTransition = 6,

        /// <summary>
        /// Status returned when we are unable to license a new job
        /// </summary>
        [EnumMember]
        CouldNotLicense = 7,

        [EnumMember]
        TaskMarkedForCancellation = 8,

        /// <summary>
        /// This result should never be returned by a service. It should only be used for testing or when the service 
        /// response will be ignored by the client.
        /// </summary>
        [EnumMember]
        Uninitialized = Int32.MaxValue,
    }
}
