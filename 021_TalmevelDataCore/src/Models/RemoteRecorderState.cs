using System.Runtime.Serialization;
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// State of a remote recorder device
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Server.Services")]
    public enum RemoteRecorderState
    {
        /// <summary>
        /// Not previewing or recording
        /// </summary>
        [EnumMember]
        Stopped,

        /// <summary>
        /// Previewing
        /// </summary>
        [EnumMember]
        Previewing,

        /// <summary>
        /// Recording
        /// </summary>
        [EnumMember]
        Recording,

        /// <summary>
        /// Paused
        /// </summary>
        [EnumMember]
        Paused,

        /// <summary>
        /// Remote has faulted or network error occured
        /// </summary>
        [EnumMember]
        Faulted,

        /// <summary>
        /// Disconnected
        /// </summary>
        [EnumMember]
        Disconnected,

        /// <summary>
        /// Talmevel Recorder Application is running, preventing remote control.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = "Talmevel Recorder Application is running, preventing remote control.")]
        RecorderRunning,

        /// <summary>
        /// Waiting for a scheduled recording to start
        /// </summary>
        [EnumMember]
        WaitingToRecord,

        /// <summary>
        /// Upgrading the recorder software
        /// </summary>
        [EnumMember]
        ManagementUpgrade,

        /// <summary>
        /// Processing a recording
        /// </summary>
        [EnumMember]
        Processing,
    }
}
