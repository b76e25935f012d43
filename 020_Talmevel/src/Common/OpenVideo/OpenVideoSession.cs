/*
 * XmlSerializer classes for a session document, with every type in the namespace held by
 * Ns.OpenVideo. OpenVideoSession is the root: its Items array holds the top-level children in
 * document order, and ItemsElementName says which element each one was. The nested types describe
 * streams, cuts, markers, tags and contributors as plain element trees. Arrays marked with
 * XmlElement appear as repeated children with no wrapper element, and times are kept as
 * xs:duration text rather than parsed values.
 */
namespace Talmevel.Common.OpenVideo {
    using System.Xml;
    using System.Xml.Serialization;

    // The rest of the IMS OpenVideo v1.0 session schema that the generated marker classes beside this file and
    // OpenVideoSessionExtensionMethods use, as plain XmlSerializer classes.

    /// <summary>
    /// A session: its elements in document order, each named by the matching ItemsElementName entry. Elements this
    /// model does not describe are kept as XmlElement items named Item.
    /// </summary>
    [XmlType(Namespace = Ns.OpenVideo)]
    [XmlRoot("session", Namespace = Ns.OpenVideo, IsNullable = false)]
    public partial class OpenVideoSession {
        [XmlAnyElement]
        [XmlElement("attachments", typeof(AttachmentDType))]
        [XmlElement("captureManifest", typeof(CaptureManifestDType))]
        [XmlElement("contributors", typeof(ContributorsDType))]
        [XmlElement("copyright", typeof(string))]
        [XmlElement("cuts", typeof(CutsDType))]
        [XmlElement("dateCreated", typeof(string))]
        [XmlElement("description", typeof(string))]
        [XmlElement("license", typeof(string))]
        [XmlElement("location", typeof(LocationDType))]
        [XmlElement("markers", typeof(MarkersDType))]
        [XmlElement("streams", typeof(StreamsDType))]
        [XmlElement("tags", typeof(TagsDType))]
        [XmlElement("thumbnail", typeof(AttachmentDType))]
        [XmlElement("thumbnailTime", typeof(ThumbnailTimeDType))]
        [XmlElement("title", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }

        /// <summary>
        /// XmlIgnore keeps this array out of the document itself; the serializer fills it on read
        /// and consults it on write through the choice identifier.
        /// </summary>
        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType[] ItemsElementName { get; set; }
    }

    [XmlType(Namespace = Ns.OpenVideo)]
    public partial class AttachmentDType {
        /// <summary>
        /// Property names are used as element names exactly as spelled, so renaming one changes the
        /// XML it reads and writes.
        /// </summary>
        public string url { get; set; }

        public string checksum { get; set; }

        public string mimeType { get; set; }
    }

    [XmlInclude(typeof(MarkerDType))]
    [XmlInclude(typeof(DeckMarkerDType))]
    [XmlInclude(typeof(FileMarkerDType))]
    [XmlInclude(typeof(HighlightMarkerDType))]
    [XmlInclude(typeof(RelatedVideoMarkerDType))]
    [XmlInclude(typeof(SpeakerMarkerDType))]
    [XmlType(Namespace = Ns.OpenVideo)]
    public partial class MarkerBaseDType {
        /// <summary>
        /// Held as xs:duration text such as PT1M30S; nothing here parses it into a TimeSpan.
        /// Derived markers inherit this field along with title and description, and the XmlInclude
        /// list lets a member of this base type carry any of them, marked with xsi:type.
        /// </summary>
        [XmlElement(DataType = "duration")]
        public string startTime { get; set; }

        public string title { get; set; }

        public string description { get; set; }
    }

    [XmlType(Namespace = Ns.OpenVideo)]
    public partial class SpeakerMarkerDType : MarkerBaseDType {
    }

    [XmlType(Namespace = Ns.OpenVideo)]
    public partial class LayoutDType {
    }

    [XmlType(Namespace = Ns.OpenVideo)]
    public partial class StreamsDType {
        [XmlElement("stream")]
        public StreamDType[] stream { get; set; }
    }

    [XmlType(Namespace = Ns.OpenVideo)]
    public partial class StreamDType {
        public AttachmentDType file { get; set; }

        [XmlElement(DataType = "duration")]
        public string startTime { get; set; }

        /// <summary>
        /// A bool element that is absent on read leaves false.
        /// </summary>
        public bool providesAudio { get; set; }

        [XmlElement("cut")]
        public CutDType[] cut { get; set; }

        [XmlElement("rendition")]
        public RenditionDType[] rendition { get; set; }

        [XmlElement("captions")]
        public CaptionsDType[] captions { get; set; }
    }

    [XmlType(Namespace = Ns.OpenVideo)]
    public partial class RenditionDType {
        public AttachmentDType file { get; set; }

        /// <summary>
        /// xs:integer has no fixed range, so the bitrate stays as text rather than an int.
        /// </summary>
        [XmlElement(DataType = "integer")]
        public string bitrate { get; set; }
    }

    [XmlType(Namespace = Ns.OpenVideo)]
    public partial class CaptionsDType {
        public AttachmentDType file { get; set; }

        public string source { get; set; }

        /// <summary>
        /// Held as a language tag such as en-US.
        /// </summary>
        [XmlElement(DataType = "language")]
        public string lang { get; set; }

        public bool visible { get; set; }
    }

    [XmlType(Namespace = Ns.OpenVideo)]
    public partial class CutsDType {
        [XmlElement("cut")]
        public CutDType[] cut { get; set; }
    }

    [XmlType(Namespace = Ns.OpenVideo)]
    public partial class CutDType {
        /// <summary>
        /// Both times are xs:duration text, e.g. a cut starting at PT10S and lasting PT5S.
        /// </summary>
        [XmlElement(DataType = "duration")]
        public string startTime { get; set; }

        [XmlElement(DataType = "duration")]
        public string duration { get; set; }
    }

    [XmlType(Namespace = Ns.OpenVideo)]
    public partial class TagsDType {
        [XmlElement("tag")]
        public TagDType[] tag { get; set; }
    }

    [XmlType(Namespace = Ns.OpenVideo)]
    public partial class TagDType {
        public string value { get; set; }
    }

    [XmlType(Namespace = Ns.OpenVideo)]
    public partial class ThumbnailTimeDType {
        [XmlElement(DataType = "duration")]
        public string startTime { get; set; }
    }

    [XmlType(Namespace = Ns.OpenVideo)]
    public partial class ContributorsDType {
        [XmlElement("contributor")]
        public ContributorDType[] contributor { get; set; }
    }

    [XmlType(Namespace = Ns.OpenVideo)]
    public partial class ContributorDType {
        public NameDType name { get; set; }

        /// <summary>
        /// Each contact is its own contactInformation child, so a contributor may have none or
        /// several.
        /// </summary>
        [XmlElement("contactInformation")]
        public ContactInformationDType[] contactInformation { get; set; }
    }

    [XmlType(Namespace = Ns.OpenVideo)]
    public partial class NameDType {
        public string givenName { get; set; }

        public string familyName { get; set; }
    }

    [XmlType(Namespace = Ns.OpenVideo)]
    public partial class ContactInformationDType {
        public string email { get; set; }
    }

    /// <summary>
    /// Every XmlType and XmlRoot in this file takes its namespace from here, so changing it alters
    /// which documents deserialize.
    /// </summary>
    internal static class Ns {
        public const string OpenVideo = "http://www.imsglobal.org/xsd/ims_openvideo_v1p0";
    }
}
