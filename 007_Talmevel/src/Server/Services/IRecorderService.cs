using System.ComponentModel;
using System.ServiceModel;
using System.Runtime.Serialization;
using Talmevel.Data;
using Talmevel.Shared;
using Talmevel.Shared.DescriptiveEnum;
using Talmevel.Shared.ObjectModel.V1;
using Talmevel.Network;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// The supportted types of recorder streams
    /// </summary>
    [DataContract]
    public enum RemoteRecorderPreviewType
    {
        /// <summary>
        /// Originally WMV server streaming
        /// </summary>
        [EnumMember]
        WMV = 1,
        /// <summary>
        /// Epiphan server stream
        /// </summary>
        [EnumMember]
        Epiphan_v1 = 2
    }

    /// <summary>
    /// Indicates the current state of a recorder
    /// </summary>
    [DataContract]
    public enum RemoteRecorderState
    {
        /// <summary>
        /// The recorder cannot be contacted or is not opened
        /// </summary>
        [EnumMember]
        Stopped = 0,
        /// <summary>
        /// The recorder is previewing
        /// </summary>
        [EnumMember]
        Previewing = 1,
        /// <summary>
        /// The recorder is recording
        /// </summary>
        [EnumMember]
        Recording = 2,
        /// <summary>
        /// The recorder is paused
        /// </summary>
        [EnumMember]
        Paused = 3,
        /// <summary>
        /// The recorder is faulted
        /// </summary>
        [EnumMember]
        Faulted = 4,
        /// <summary>
        /// The recorder is disconnected
        /// </summary>
        [EnumMember]
        Disconnected = 5,
		/// <summary>
		/// Talmevel Recorder is currently running => Remote control disabled
		/// </summary>
		[EnumMember]
		[EnumDescription(Description = "Talmevel Recorder Application is running, preventing remote control.")]
		RecorderRunning = 6

    }
}
