using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Talmevel.Common;
using Talmevel.Media;
using Talmevel.Shared.Types;

namespace Talmevel.Recorder
{
    /// <summary>
    /// The persistent description of one recording: the server session it belongs to, its streams and event
    /// streams, pause segments, times and upload state. RecordingInfoExt saves it as the recording's manifest
    /// (XML, root element "RecordingInfo"); every property with a setter is written there.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(ScreenCaptureDeviceDescription))]
    public class RecordingInfo : INotifyPropertyChanged, INotifyPropertyChanging
    {
        public const string PublicIDPropertyName = "PublicID";
        public const string SessionIDPropertyName = "SessionID";
        public const string SessionGroupIDPropertyName = "SessionGroupID";
        public const string UploadStatusPropertyName = "UploadStatus";

        private Guid publicID;
        private Guid sessionID;
        private string sessionLabel;
        private Guid sessionGroupID;
        private string sessionGroupLabel;
        private Guid? deliveryID;
        private string server;
        private DateTime startTime = DateTime.MinValue;
        private DateTime endTime = DateTime.MinValue;
        private RecordingUploadStatus uploadStatus = RecordingUploadStatus.Waiting;
        private string faultMessage;
        private bool isFinalized;

        /// <summary>
        /// A new recording gets a new id; a recording read from a manifest takes the manifest's.
        /// </summary>
        public RecordingInfo()
        {
            publicID = TalmevelGuid.NewGuid();
            Streams = new List<Stream>();
            EventStreams = new List<EventStream>();
            Segments = new List<DeprecatedSegment>();
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised before a property's value changes (the recorder's window drops what it showed of the old value).
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangingEventHandler PropertyChanging;

        public Guid PublicID
        {
            get { return publicID; }
            set { SetField(ref publicID, value, PublicIDPropertyName); }
        }

        /// <summary>
        /// The server session the recording uploads to; empty until the recording is registered.
        /// </summary>
        public Guid SessionID
        {
            get { return sessionID; }
            set { SetField(ref sessionID, value, SessionIDPropertyName); }
        }

        public string SessionLabel
        {
            get { return sessionLabel; }
            set { SetField(ref sessionLabel, value, "SessionLabel"); }
        }

        /// <summary>
        /// The folder (session group) of the session.
        /// </summary>
        public Guid SessionGroupID
        {
            get { return sessionGroupID; }
            set { SetField(ref sessionGroupID, value, SessionGroupIDPropertyName); }
        }

        public string SessionGroupLabel
        {
            get { return sessionGroupLabel; }
            set { SetField(ref sessionGroupLabel, value, "SessionGroupLabel"); }
        }

        public Guid? DeliveryID
        {
            get { return deliveryID; }
            set { SetField(ref deliveryID, value, "DeliveryID"); }
        }

        /// <summary>
        /// The server (host name) the session lives on.
        /// </summary>
        public string Server
        {
            get { return server; }
            set { SetField(ref server, value, "Server"); }
        }

        public Guid UserID { get; set; }

        public DateTime StartTime
        {
            get { return startTime; }
            set { SetField(ref startTime, value, "StartTime"); }
        }

        public DateTime EndTime
        {
            get { return endTime; }
            set { SetField(ref endTime, value, "EndTime"); }
        }

        /// <summary>
        /// Seconds the server clock is ahead of this machine's when the recording started.
        /// </summary>
        public double TimeOffset { get; set; }

        public RecordingUploadStatus UploadStatus
        {
            get { return uploadStatus; }
            set { SetField(ref uploadStatus, value, UploadStatusPropertyName); }
        }

        /// <summary>
        /// Why the recording faulted, shown to the user.
        /// </summary>
        public string FaultMessage
        {
            get { return faultMessage; }
            set { SetField(ref faultMessage, value, "FaultMessage"); }
        }

        /// <summary>
        /// True once recording has ended and every file has its final length.
        /// </summary>
        public bool IsFinalized
        {
            get { return isFinalized; }
            set { SetField(ref isFinalized, value, "IsFinalized"); }
        }

        /// <summary>
        /// Whether the recording folder is deleted once the upload has completed.
        /// </summary>
        public bool DeleteWhenUploadComplete { get; set; }

        public List<Stream> Streams { get; set; }

        public List<EventStream> EventStreams { get; set; }

        /// <summary>
        /// The running spans of a paused recording, in seconds from StartTime.
        /// </summary>
        public List<DeprecatedSegment> Segments { get; set; }

        /// <summary>
        /// The recorder that made the recording (type, version, operating system, machine).
        /// </summary>
        public RecorderService.ClientInfo ClientInfo { get; set; }

        protected virtual void FirePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void SetField<T>(ref T field, T value, string propertyName)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
                field = value;
                FirePropertyChanged(propertyName);
            }
        }
    }
}
