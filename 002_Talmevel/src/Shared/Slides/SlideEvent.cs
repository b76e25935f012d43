using System.Runtime.Serialization;

namespace Talmevel.Shared.Slides
{
    /// <summary>
    /// A slide change in a slides stream of an encoder task: the slide's sequence number (its image is
    /// slide{SequenceNumber}.jpg in the stream's folder) and when it shows, in seconds from the stream's start.
    /// </summary>
    [DataContract]
    public class SlideEvent
    {
        [DataMember]
        public int SequenceNumber;

        [DataMember]
        public double Time;
    }
}
