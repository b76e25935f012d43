using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Implicit values make Failure 0, so a default or unset result reads as Failure and never as
    /// Success (3).
    /// </summary>
    [DataContract ( Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Server.Services" )]
    public enum RegisteredRecorderCommandResultType
    {
        /// <summary>
        /// Command failed.
        /// </summary>
        [EnumMember]
        Failure,

        /// <summary>
        /// Command failed due to communication issue.
        /// </summary>
        [EnumMember]
        CommunicationFailure,

        /// <summary>
        /// Recorder reachable but not registered in the system.
        /// </summary>
        [EnumMember]
        UnknownRecorder,

        /// <summary>
        /// Command succeeded.
        /// </summary>
        [EnumMember]
        Success,
    }
}
