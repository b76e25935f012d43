using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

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
        /// The local video file, set by MakeLocal; not sent with the task.
        /// </summary>
        public MediaFile FileVideo;
    }
}
