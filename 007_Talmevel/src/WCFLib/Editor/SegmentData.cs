using System;
using System.Runtime.Serialization;

namespace Talmevel.WCFLib.Editor
{
    /// <summary>
    /// A segment of a stream shown in the editor, timed in seconds relative to the start of its stream source.
    /// </summary>
    [DataContract(Namespace = "http://services.talmevel.com")]
    public class SegmentData : TimedObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SegmentData"/> class with its own <see cref="InternalId"/>.
        /// </summary>
        public SegmentData()
        {
            this.InternalId = Guid.NewGuid();
        }

        /// <summary>
        /// Gets or sets the id of this segment; the segments of one stream share its <see cref="TimedObject.PublicID"/>,
        /// so a copy of a segment is found by this id.
        /// </summary>
        [DataMember]
        public Guid InternalId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the segment is of the primary stream.
        /// </summary>
        [DataMember]
        public bool IsPrimary { get; set; }
    }
}
