using System.Runtime.Serialization;

namespace Talmevel.Import
{
    /// <summary>
    /// The set of possible states for an import job
    /// </summary>
    [DataContract]
    public enum JobState
    {
        /// <summary>
        /// No numbers are set, so values follow declaration order from 0; insert new states only at
        /// the end to keep the numbers stable.
        /// </summary>
        [EnumMember]
        None,

        [EnumMember]
        FileNotFound,

        [EnumMember]
        TimedOut,

        [EnumMember]
        ConversionFailure,

        [EnumMember]
        WaitingForProcessing,

        [EnumMember]
        Processing,

        [EnumMember]
        Complete
    }
}
