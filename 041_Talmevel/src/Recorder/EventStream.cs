using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Talmevel.Media;
using Talmevel.Shared;

namespace Talmevel.Recorder
{
    /// <summary>
    /// The events a device records (slide changes of a presentation) rather than media: one target per captured
    /// document, each with its timed events and files. Its working folder is "&lt;RecordingDir&gt;\&lt;PublicID&gt;".
    /// </summary>
    [Serializable]
    public class EventStream
    {
        public EventStream()
        {
            PublicID = TalmevelGuid.NewGuid();
            EventTargets = new List<EventTarget>();
        }

        public Guid PublicID { get; set; }

        public RecordableDeviceDescription Device { get; set; }

        public string RecordingDir { get; set; }

        public List<EventTarget> EventTargets { get; set; }

        [XmlIgnore]
        public string Path
        {
            get { return System.IO.Path.Combine(RecordingDir ?? string.Empty, PublicID.ToString()); }
        }
    }

    /// <summary>
    /// One captured document of an event stream: its source file ("&lt;PublicID&gt;.&lt;ext&gt;"), the images made of it
    /// and the times its events happened.
    /// </summary>
    [Serializable]
    public class EventTarget
    {
        public EventTarget()
        {
            PublicID = TalmevelGuid.NewGuid();
            EventFiles = new List<FileInfo>();
            Events = new List<DeviceEvent>();
        }

        public Guid PublicID { get; set; }

        public FileInfo EventSource { get; set; }

        public List<FileInfo> EventFiles { get; set; }

        public List<DeviceEvent> Events { get; set; }

        /// <summary>
        /// True when the event files (slide images) are made on this machine and uploaded with the recording.
        /// </summary>
        public bool EventContentOnClient { get; set; }
    }

    /// <summary>
    /// A timed event of an event target, e.g. a slide shown: Data holds what happened (the slide number).
    /// </summary>
    [Serializable]
    public class DeviceEvent
    {
        public DateTime TimeStamp { get; set; }

        public string Data { get; set; }
    }
}
