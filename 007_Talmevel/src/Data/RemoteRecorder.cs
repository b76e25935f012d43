using Talmevel.Data.Core.Models;
using Talmevel.Data.Public.Models;
using RemoteRecorderState = Talmevel.Data.Core.Models.RemoteRecorderState;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Talmevel.Data
{
    /// <summary>
    /// A simple remote recorder; data only
    /// </summary>
    [DataContract( Name = "RemoteRecorder")]
    public class SimpleRemoteRecorder
    {
        /// <summary>
        /// Database ID of the remote recorder
        /// </summary>
        [DataMember( Name = "ID")]
        public int ID { get; set; }

        /// <summary>
        /// The machine SID of this remote recorder
        /// </summary>
        [DataMember( Name = "machineSID")]
        public string machineSID { get; set; }

        /// <summary>
        /// Description of the remote recorder
        /// </summary>
        [DataMember( Name = "description")]
        public string description { get; set; }

        /// <summary>
        /// State of the remote recorder
        /// </summary>
        [DataMember( Name = "state")]
        public RemoteRecorderState state { get; set; }

        /// <summary>
        /// A string value representing the state of the remote recorder
        /// </summary>
        [DataMember( Name = "stateString")]
        public string stateString { get; set; }

        /// <summary>
        /// The ID corresponding to checkout of the remote recorder
        /// </summary>
        [DataMember( Name = "checkoutID")]
        public Guid? checkoutID { get; set; }

        /// <summary>
        /// The ID of the user the remote recorder is checked out to
        /// </summary>
        [DataMember( Name = "checkoutUserID")]
        public Guid? userID { get; set; }

        /// <summary>
        /// The ID of the session being recorded
        /// </summary>
        [DataMember( Name = "sessionID")]
        public Guid? sessionID { get; set; }

        /// <summary>
        /// The publishing point that the remote recorder supplies stream content to
        /// </summary>
        [DataMember( Name = "pubPoint")]
        public string pubPoint { get; set; }

        /// <summary>
        /// The amount of free space on the remote recorder (deduced from last heartbeat)
        /// </summary>
        [DataMember( Name = "diskFree")]
        public Int64 diskFree { get; set; }
    }

    /// <summary>
    /// A simple scheduled recording; data only
    /// </summary>
    [DataContract( Name = "ScheduledRecording")]
    public class SimpleScheduledRecording
    {
        /// <summary>
        /// Scheduled recording ID
        /// </summary>
        [DataMember( Name = "ID")]
        public int ID { get; set; }

        /// <summary>
        /// The remote recorder ID
        /// </summary>
        [DataMember( Name = "RemoteRecorderID")]
        public int RemoteRecorderID { get; set; }

        /// <summary>
        /// The session ID
        /// </summary>
        [DataMember( Name = "SessionID")]
        public Guid SessionID { get; set; }

        /// <summary>
        /// The User ID
        /// </summary>
        [DataMember( Name = "UserID")]
        public Guid? UserID { get; set; }

        /// <summary>
        /// The scheduled start time
        /// </summary>
        [DataMember( Name = "StartTime")]
        public double StartTime { get; set; }

        /// <summary>
        /// The scheduled end time
        /// </summary>
        [DataMember( Name = "EndTime")]
        public double EndTime { get; set; }

        /// <summary>
        /// Whether or not the session is a Live Webcast
        /// </summary>
        [DataMember( Name = "IsBroadcast")]
        public bool IsBroadcast { get; set; }

        /// <summary>
        /// Whether or not to suppress the primary stream
        /// </summary>
        [DataMember( Name = "SuppressPrimary")]
        public bool SuppressPrimary { get; set; }

        /// <summary>
        /// Whether or not to suppress the secondary streams
        /// </summary>
        [DataMember(Name = "SuppressSecondary")]
        public bool SuppressSecondary { get; set; }
    }

    /// <summary>
    /// A simple scheduled recording that also exposes extended information suited to a remote recorder
    /// </summary>
    [DataContract(Name = "ScheduledRecordingEx")]
    public class SimpleScheduledRecordingEx
    {
        /// <summary>
        /// Scheduled recording ID
        /// </summary>
        [DataMember(Name = "ID")]
        public int ID { get; set; }

        /// <summary>
        /// The remote recorder ID
        /// </summary>
        [DataMember(Name = "RemoteRecorderID")]
        public int RemoteRecorderID { get; set; }

        /// <summary>
        /// The session ID
        /// </summary>
        [DataMember(Name = "SessionID")]
        public Guid SessionID { get; set; }

        /// <summary>
        /// The User ID
        /// </summary>
        [DataMember(Name = "UserID")]
        public Guid? UserID { get; set; }

        /// <summary>
        /// The scheduled start time
        /// </summary>
        [DataMember(Name = "StartTime")]
        public double StartTime { get; set; }

        /// <summary>
        /// The scheduled end time
        /// </summary>
        [DataMember(Name = "EndTime")]
        public double EndTime { get; set; }

        /// <summary>
        /// Whether or not the session is a Live Webcast
        /// </summary>
        [DataMember(Name = "IsBroadcast")]
        public bool IsBroadcast { get; set; }

        /// <summary>
        /// Whether or not to suppress the primary stream
        /// </summary>
        [DataMember(Name = "SuppressPrimary")]
        public bool SuppressPrimary { get; set; }

        /// <summary>
        /// Whether or not to suppress the secondary streams
        /// </summary>
        [DataMember(Name = "SuppressSecondary")]
        public bool SuppressSecondary { get; set; }

        /// <summary>
        /// The session's long name
        /// </summary>
        [DataMember(Name = "LongName")]
        public string LongName { get; set; }

        /// <summary>
        /// The folder's name the session is in
        /// </summary>
        [DataMember(Name = "FolderName")]
        public string FolderName { get; set; }

        /// <summary>
        /// The folder's id the session is in
        /// </summary>
        [DataMember(Name = "FolderID")]
        public Guid FolderID { get; set; }

        /// <summary>
        /// Extended info to be used by a remote recorder
        /// </summary>
        [DataMember(Name = "ExtendedInfo")]
        public string ExtendedInfo { get; set; }

        /// <summary>
        /// Remote recorder config object
        /// </summary>
        [DataMember(Name = "RemoteRecorderConfig")]
        public RemoteRecorderConfig RemoteRecorderConfig { get; set; }

    }
}
