using System;
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Shared.Slides;

namespace Talmevel.Media
{
    /// <summary>
    /// A secondary stream shown beside an encoder timeline element: a video file, or slides (a folder of pre-encoded
    /// slides, or no file at all).
    /// </summary>
    [DataContract]
    public class SecondaryVideoStream
    {
        [DataMember]
        public string Filename;

        [DataMember]
        public bool ContainsSlides;

        /// <summary>
        /// The secondary stream (or the slides' event target), where it starts on the element's timeline and how long it
        /// lasts, in seconds, and the slide changes relative to that start.
        /// </summary>
        [DataMember]
        public Guid PublicID;

        [DataMember]
        public double RelativeStart;

        [DataMember]
        public double Duration;

        [DataMember]
        public SlideEvent[] RelativeSlideEvents;

        /// <summary>
        /// The local video file, set by MakeLocal; not sent with the task.
        /// </summary>
        public MediaFile FileVideo;
    }
}
