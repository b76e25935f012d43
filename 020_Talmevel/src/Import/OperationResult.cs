using System.Runtime.Serialization;

namespace Talmevel.Import
{
    /// <summary>
    /// The set of results an operation can produce
    /// </summary>
    [DataContract]
    public enum OperationResult
    {
        /// <summary>
        /// The operation completed successfully
        /// </summary>
        [EnumMember]
        Success,

        /// <summary>
        /// The site is not licensed for that operation
        /// </summary>
        [EnumMember]
        NotLicensed,

        /// <summary>
        /// The specified job does not exist in the job store
        /// </summary>
        [EnumMember]
        JobNotFound,

        /// <summary>
        /// The operation failed due to an access permissions error
        /// </summary>
        [EnumMember]
        AccessDenied,

        /// <summary>
        /// There was a failure in Import that couldn't be completed
        /// </summary>
        [EnumMember]
        InternalFailure
    }
}
