using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Talmevel.Shared.Types
{
    /// <summary>
    /// Holds the start and end times of a segmet
    /// </summary>
    [XmlType("Segment")]
    [DataContract(Name = "Segment", Namespace = "")]
    public struct DeprecatedSegment
    {
        /// <summary>
        /// Starting position of this media clip in the media file in seconds
        /// </summary>
        [DataMember(Order = 1)]
        public double Start;

        /// <summary>
        /// Ending position of this media clip in the media file in seconds
        /// </summary>
        [DataMember(Order = 2)]
        public double End;

        /// <summary>
        /// GUID for the stream that this segment inserts at. A zero GUID refers to the session's primary stream.
        /// </summary>
        [DataMember(Order = 3)]
        public System.Guid StreamPublicID;

        /// <summary>
        /// Relative start time of this media clip in seconds, relative to other segments 
        /// </summary>
        [DataMember(IsRequired = false)]
        public double RelativeStart;

        /// <summary>
        /// Offset in seconds to adjust segment interoperability for different delivery streams.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double? Offset;
    }
}
