using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Talmevel.Shared;
using Talmevel.Shared.ObjectModel.V1;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Commands that can be sent to a recorder 
    /// </summary>
    [DataContract]
    public enum RegisteredRecorderCommandType
    {
        /// <summary>
        /// Command to start previewing
        /// </summary>
        [EnumMember]
        StartPreview = 0,
        /// <summary>
        /// Command to start recording
        /// </summary>
        [EnumMember]
        StartRecording = 1,
        /// <summary>
        /// Command to stop/save the recording
        /// </summary>
        [EnumMember]
        StopRecording = 2,
        /// <summary>
        /// Request to confirm the recorder is still responding in time
        /// </summary>
        [EnumMember]
        KeepGoing = 3,
        /// <summary>
        /// Request info about the recorder
        /// </summary>
        [EnumMember]
        Query = 4,
        /// <summary>
        /// Pause recording
        /// </summary>
        [EnumMember]
        PauseRecording = 5,
        /// <summary>
        /// Unpause recording
        /// </summary>
        [EnumMember]
        UnPauseRecording = 6
    }

    /// <summary>
    /// Result of sending a command. Used to test for success
    /// </summary>
    [DataContract]
    public enum RegisteredRecorderCommandResultType
    {
        /// <summary>
        /// Recorder failed at the command (internal failure)
        /// </summary>
        [EnumMember]
        Failure = 0, 
        /// <summary>
        /// Exception thrown when attempting to contact the recorder
        /// </summary>
        [EnumMember]
        CommunicationFailure = 1,
        /// <summary>
        /// The recorder does not exist there wasn't a reply
        /// </summary>
        [EnumMember]
        UnknownRecorder = 2,
        /// <summary>
        /// The recorder has responded and believes the current state to be a success
        /// </summary>
        [EnumMember]
        Success = 3
    }

}
