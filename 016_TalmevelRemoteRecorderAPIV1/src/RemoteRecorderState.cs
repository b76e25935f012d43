using System.Runtime.Serialization;

namespace Talmevel.RemoteRecorderAPI.V1
{
    /// <summary>
    /// Class for storing serializable state information
    /// </summary>
    [DataContract]
    public class RemoteRecorderState
    {
        /// <summary>
        /// Gets or sets the recorder's current status
        /// </summary>
        [DataMember]
        public RemoteRecorderStatus Status;

        /// <summary>
        /// Gets or sets the information about the current recording to be made, if any
        /// </summary>
        [DataMember]
        public Recording CurrentRecording;

        /// <summary>
        /// If the present software supports localized live monitoring, provides the status of that monitoring
        /// </summary>
        [DataMember]
        public bool IsLiveAudioMonitoringActive;
    }

    /// <summary>
    /// Holds information about an individual recording
    /// </summary>
    [DataContract]
    public class Recording
    {
        /// <summary>
        /// Gets or sets the ID of the associated session
        /// </summary>
        [DataMember]
        public System.Guid Id;

        /// <summary>
        /// Gets or sets the name of the recording
        /// </summary>
        [DataMember]
        public string Name;

        /// <summary>
        /// Gets or sets the recording's starting time
        /// </summary>
        [DataMember]
        public System.DateTime StartTime;

        /// <summary>
        /// Gets or sets the recording's ending time
        /// </summary>
        [DataMember]
        public System.DateTime EndTime;
    }
}
