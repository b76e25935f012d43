using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Talmevel.Media;
using Talmevel.Shared;

namespace Talmevel.Recorder
{
    /// <summary>
    /// One recorded media stream of a recording: the device it comes from, its role (primary or secondary), its
    /// times and the files its renderers wrote. Its files are named after it: "&lt;RecordingDir&gt;\&lt;PublicID&gt;.&lt;Tag&gt;...".
    /// </summary>
    [Serializable]
    public class Stream
    {
        public Stream()
        {
            PublicID = TalmevelGuid.NewGuid();
            StartTime = DateTime.MinValue;
            EndTime = DateTime.MinValue;
            Files = new List<FileInfo>();
        }

        public Guid PublicID { get; set; }

        public RecordableDeviceDescription Device { get; set; }

        /// <summary>
        /// The audio device recorded with a primary video device that has no audio of its own, if any.
        /// </summary>
        public RecordableDeviceDescription OverrideAudioDevice { get; set; }

        public string RecordingDir { get; set; }

        public string Tag { get; set; }

        public RecorderService.StreamType Type { get; set; }

        public MediaFileType MediaFileType { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public bool IsBroadcast { get; set; }

        public bool IsRemoteRecording { get; set; }

        public bool IsCaptureSystemAudioEnabled { get; set; }

        /// <summary>
        /// True once the server knows about the stream.
        /// </summary>
        public bool IsOnline { get; set; }

        public List<FileInfo> Files { get; set; }

        /// <summary>
        /// Where the live broadcast of the stream is sent, once the server has opened a channel for it.
        /// </summary>
        [XmlIgnore]
        public BroadcastTunnelParameters TunnelParams { get; set; }

        /// <summary>
        /// The base path of the stream's files (no extension).
        /// </summary>
        [XmlIgnore]
        public string Path
        {
            get { return System.IO.Path.Combine(RecordingDir ?? string.Empty, PublicID.ToString()); }
        }

        [XmlIgnore]
        public bool IsStartTimeValid
        {
            get { return StartTime != DateTime.MinValue && StartTime != DateTime.MaxValue; }
        }

        [XmlIgnore]
        public bool IsEndTimeValid
        {
            get { return EndTime > StartTime && EndTime != DateTime.MaxValue; }
        }

        /// <summary>
        /// Started and not yet ended.
        /// </summary>
        [XmlIgnore]
        public bool IsRecording
        {
            get { return IsStartTimeValid && EndTime == DateTime.MinValue; }
        }
    }
}
