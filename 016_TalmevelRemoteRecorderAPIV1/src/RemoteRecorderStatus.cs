using System.Runtime.Serialization;

namespace Talmevel.RemoteRecorderAPI.V1
{
    /// <summary>
    /// An enum for the current status of the recorder
    /// </summary>
    [DataContract]
    public enum RemoteRecorderStatus
    {
        /// <summary>
        /// RemoteRecorder is stopped and ready to record, but still controllable by WCF
        /// </summary>
        [EnumMember]
        Stopped,

        /// <summary>
        /// RemoteRecorder is currently in preview
        /// </summary>
        [EnumMember]
        Previewing,

        /// <summary>
        /// RemoteRecorder is currently recording
        /// </summary>
        [EnumMember]
        Recording,

        /// <summary>
        /// RemoteRecorder is currently paused and will resume where it left off
        /// </summary>
        [EnumMember]
        Paused,

        /// <summary>
        /// RemoteRecorder has encountered a fault somewhere
        /// </summary>
        [EnumMember]
        Faulted,

        /// <summary>
        /// RemoteRecorder is disconnected and will not recover
        /// Occurs during Prepare/Resume when no current recording is set
        /// or when a FatalException is caught
        /// </summary>
        [EnumMember]
        Disconnected,

        /// <summary>
        /// RemoteRecorder is up and running
        /// </summary>
        [EnumMember]
        RecorderRunning,

        /// <summary>
        /// The Windows recorder is up, with no recording in progress
        /// </summary>
        [EnumMember]
        Idle,

        /// <summary>
        /// The Windows recorder has no current recording state to report
        /// </summary>
        [EnumMember]
        Offline,
    }
}
