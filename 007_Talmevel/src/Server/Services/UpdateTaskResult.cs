using System.Runtime.Serialization;
using System.ServiceModel;
using Talmevel.Data;
using Talmevel.Shared.ObjectModel.V1;
using Talmevel.Shared;
using Talmevel.Network;
using Talmevel.Server.Services;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// The result of updating a task
    /// </summary>
    [DataContract]
    public enum UpdateTaskResult
    {
        /// <summary>
        /// The object was successfully updated
        /// </summary>
        [EnumMember]
        Succeeded = 0,
        /// <summary>
        /// The object could not be found to be updated
        /// </summary>
        [EnumMember]
        TaskNotFound = 1,
        /// <summary>
        /// Destination stream is locked due to other jobs
        /// </summary>
        [EnumMember]
        Locked = 2,
        /// <summary>
        /// Job failed critically and will not be reattempted
        /// The job has been canceled and the session status updated.
        /// </summary>
        [EnumMember]
        CriticalFailure = 3,
        /// <summary>
        /// Job has already been closed on the server for some reason.
        /// </summary>
        [EnumMember]
        JobAlreadyComplete = 4,
        /// <summary>
        /// RetryLimitExceeded
        /// </summary>
        [EnumMember]
        RetryLimitExceeded = 5,
        /// <summary>
        /// Used as a default value for initialization
        /// </summary>
        [EnumMember]
        Uninitialized = int.MaxValue
    };

}
