using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Talmevel.Shared.Types
{
    /// <summary>
    /// This is the DeprecatedSegment struct as serialized for backwards compatibility with older versions of site.
    /// </summary>
    [XmlType(TypeName = "Segment"), DataContract(Name = "Segment", Namespace = "")]
    public struct DeprecatedSegment
    {
        /// <summary>
        /// The contract name "Segment" and empty namespace must stay fixed for older site versions
        /// to read this; Order fixes element sequence, so Start, End and StreamPublicID come first.
        /// </summary>
        [DataMember(Order = 1)]
        public double Start;

        [DataMember(Order = 2)]
        public double End;

        [DataMember(Order = 3)]
        public Guid StreamPublicID;

        /// <summary>
        /// Members without Order are written before ordered ones by the data contract serializer;
        /// not required, so older payloads lacking them still deserialize, with RelativeStart
        /// defaulting to zero.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double RelativeStart;

        /// <summary>
        /// Nullable so a missing Offset stays null and is distinguishable from an offset of zero.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double? Offset;
    }

    [DataContract]
    public enum HostedCloudSiteState
    {
        /// <summary>
        /// Values are implicit from zero in declaration order, so inserting a state shifts every
        /// later stored value; append new states at the end.
        /// </summary>
        [EnumMember]
        [Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "Site Active")]
        Active,                 // Everything is fine

        [EnumMember]
        [Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "Viewing Blocked")]
        ViewingBlocked,         // Playback/downloading not allowed

        [EnumMember]
        [Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "Recording Blocked")]
        RecordingBlocked,       // No new recordings allowed

        [EnumMember]
        [Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "Recording and Viewing Blocked")]
        RecordingAndViewingBlocked, // No new recordings and playback/download not allowed

        [EnumMember]
        [Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "Site Disabled")]
        Disabled,               // Site ID isn't recognized. Perhaps it was remade on another machine.
    }

    [DataContract]
    public enum TalmevelServerType
    {
        /// <summary>
        /// Implicit values: WebServer is 0 and DataServer is 1, and an unset field reads as
        /// WebServer.
        /// </summary>
        [EnumMember]
        [Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "Web Server")]
        WebServer,

        [EnumMember]
        [Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "Data Server")]
        DataServer,
    }
}
