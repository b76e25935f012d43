using System;
using System.Runtime.Serialization;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// The namespace is fixed so existing clients keep matching this contract even though the type
    /// lives in a different CLR namespace.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Server.Services")]
    public enum TaskServiceResult
    {
        /// <summary>
        /// The task service request was successful.
        /// </summary>
        [EnumMember]
        Succeeded,

        /// <summary>
        /// The task service request failed because the task could not be located by the
        /// service.  This can be caused by searching for the wrong service name, the wrong
        /// task Id, trying to extend the wrong lease, etc.
        /// </summary>
        [EnumMember]
        TaskNotFound,

        /// <summary>
        /// The task is currently locked by somebody else and cannot be operated on at this time.
        /// </summary>
        [EnumMember]
        Locked,

        /// <summary>
        /// The database has encountered an error or other error that cannot be recovered from
        /// but the database has not entered a locked state.
        /// </summary>
        [EnumMember]
        CriticalFailure,

        /// <summary>
        /// Bug 77623:Kill obsolete TaskServiceResult values
        /// </summary>
        [EnumMember]
        [Obsolete("Bug 77623:Kill obsolete TaskServiceResult values")]
        JobAlreadyComplete,

        /// <summary>
        /// Bug 77623:Kill obsolete TaskServiceResult values
        /// </summary>
        [EnumMember]
        [Obsolete("Bug 77623:Kill obsolete TaskServiceResult values")]
        RetryLimitExceeded,

        /// <summary>
        /// The requested state change is not allowed
        /// </summary>
        [EnumMember]
        InvalidStateTransition,

        /// <summary>
        /// Couldn't license indexer to create task
        /// </summary>
        [EnumMember]
        CouldNotLicense,

        /// <summary>
        /// Couldn't lock task becuase it was marked for cancellation.
        /// </summary>
        [EnumMember]
        TaskMarkedForCancellation,

        /// <summary>
        /// The requested operation is not implemented.
        /// </summary>
        [EnumMember]
        NotImplemented,

        // The results of the task service's REST API, which reaches clients as HTTP status codes
        // (see TaskServiceResultTranslator).
        [EnumMember]
        Unknown,

        [EnumMember]
        InternalServerError,

        [EnumMember]
        SqlTransientFailure,

        [EnumMember]
        DbRetryableFailure,

        [EnumMember]
        Success,

        [EnumMember]
        NotFound,

        [EnumMember]
        NameConflict,

        [EnumMember]
        InvalidParameter,

        [EnumMember]
        InvalidApp,

        [EnumMember]
        InvalidCredentials,

        /// <summary>
        /// Uninitialized TaskServiceResult value
        /// </summary>
        [EnumMember]
        Uninitialized = Int32.MaxValue
    }
}
