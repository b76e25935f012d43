using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    /// <summary>
    /// Defines the type of stream
    /// </summary>
    [DataContract]
    public enum TimelineStreamType : Int32
    {
        /// <summary>
        /// Specifies that this Stream is an Event Targeted Stream and it doesn't have underlying media.
        /// </summary>
        [EnumMember]
        EventTarget = 0,

        /// <summary>
        /// Specifies that this Stream is a Reaped Stream and requires a replacement call to UpdateStreamMedia to be playable.
        /// </summary>
        [EnumMember]
        ReapedStream = 1,

        /// <summary>
        /// Specifies that this Stream is a regular Stream and has associated underlying media.
        /// </summary>
        [EnumMember]
        Stream = 2
    }
}
