/*
 * Plain XmlSerializer classes that describe a capture session document. The document holds the
 * title, date and creator, plus lists of videos, presentations, cuts, tags and attachments. Each
 * array property is written as a wrapper element named after the property, with one child per item
 * named by XmlArrayItem. A null array writes no wrapper at all. Every file reference is a UCSFile,
 * whose text is the path and whose optional Checksum attribute goes with it. Times and durations
 * are kept as strings typed xs:duration, so they are written exactly as given. Every type shares
 * the namespace in UcsNamespace.
 */
using System;
using System.Xml.Serialization;

namespace Talmevel.Server.Services.UCS {
    // The session classes of the Universal Capture Specification v0.10 (UCS_v0_10.cs holds its enums) that
    // OpenVideoSessionExtensionMethods fills and the services pass on, as plain XmlSerializer classes.

    [XmlType(AnonymousType = true, Namespace = UcsNamespace.Value)]
    [XmlRoot("Session", Namespace = UcsNamespace.Value, IsNullable = false)]
    public partial class UCSSession {
        public string Title { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Serialized as an xs:dateTime element.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// A null Creator writes no Creator element.
        /// </summary>
        public Contact Creator { get; set; }

        /// <summary>
        /// Written as &lt;Videos&gt; with one &lt;Video&gt; child per entry.
        /// </summary>
        [XmlArrayItem("Video", IsNullable = false)]
        public SessionVideo[] Videos { get; set; }

        [XmlArrayItem("Presentation", IsNullable = false)]
        public SessionPresentation[] Presentations { get; set; }

        [XmlArrayItem("Cut", IsNullable = false)]
        public SessionCut[] Cuts { get; set; }

        /// <summary>
        /// Each tag becomes a &lt;Tag&gt; text element inside &lt;Tags&gt;.
        /// </summary>
        [XmlArrayItem("Tag", IsNullable = false)]
        public string[] Tags { get; set; }

        /// <summary>
        /// A duration string such as "PT1M30S", stored as text without conversion.
        /// </summary>
        [XmlElement(DataType = "duration")]
        public string ThumbnailTime { get; set; }

        [XmlArrayItem("Attachment", IsNullable = false)]
        public SessionAttachment[] Attachments { get; set; }
    }

    [XmlType(Namespace = UcsNamespace.Value)]
    public partial class Contact {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }
    }

    /// <summary>
    /// A file reference: the path or URL as text, with an optional checksum.
    /// </summary>
    [XmlType(Namespace = UcsNamespace.Value)]
    public partial class UCSFile {
        /// <summary>
        /// Written as an attribute of the file element only when it is not null.
        /// </summary>
        [XmlAttribute]
        public string Checksum { get; set; }

        /// <summary>
        /// The path or URL is the element's text, as in &lt;File
        /// Checksum="..."&gt;path&lt;/File&gt;.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = UcsNamespace.Value)]
    public partial class SessionVideo {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances while
        /// reading.
        /// </summary>
        public SessionVideo() {
        }

        /// <summary>
        /// Sets only the file and start time. Type keeps its enum default, and every list stays
        /// null.
        /// </summary>
        public SessionVideo(string file, string start) {
            File = new UCSFile { Value = file };
            Start = start;
        }

        public UCSFile File { get; set; }

        [XmlElement(DataType = "duration")]
        public string Start { get; set; }

        /// <summary>
        /// A non-nullable enum, so the attribute is written on every video.
        /// </summary>
        [XmlAttribute]
        public SessionVideoType Type { get; set; }

        /// <summary>
        /// Cuts that belong to this video alone, apart from the session-wide Cuts.
        /// </summary>
        [XmlArrayItem("Cut", IsNullable = false)]
        public SessionVideoCut[] Cuts { get; set; }

        [XmlArrayItem("Rendition", IsNullable = false)]
        public SessionVideoRendition[] Renditions { get; set; }

        [XmlArrayItem("Entry", IsNullable = false)]
        public SessionVideoEntry[] TableOfContents { get; set; }

        [XmlArrayItem("Transcript", IsNullable = false)]
        public SessionVideoTranscript[] Transcripts { get; set; }
    }

    /// <summary>
    /// A cut within one video; the same fields as a session-wide cut.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = UcsNamespace.Value)]
    public partial class SessionVideoCut : SessionCut {
    }

    [XmlType(AnonymousType = true, Namespace = UcsNamespace.Value)]
    public partial class SessionVideoRendition {
        public UCSFile File { get; set; }

        /// <summary>
        /// An integer kept as text, for example "2500000", so any digits given are written
        /// unchanged.
        /// </summary>
        [XmlAttribute(DataType = "integer")]
        public string Bitrate { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = UcsNamespace.Value)]
    public partial class SessionVideoEntry {
        public string Title { get; set; }

        public string Description { get; set; }

        [XmlElement(DataType = "duration")]
        public string Time { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = UcsNamespace.Value)]
    public partial class SessionVideoTranscript {
        public UCSFile File { get; set; }

        public string Source { get; set; }

        /// <summary>
        /// Kept as a string attribute, so its value is written as given.
        /// </summary>
        [XmlAttribute]
        public string LCID { get; set; }

        /// <summary>
        /// A plain bool, so the attribute is always written, as "true" or "false".
        /// </summary>
        [XmlAttribute]
        public bool Visible { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = UcsNamespace.Value)]
    public partial class SessionPresentation {
        public UCSFile File { get; set; }

        [XmlElement(DataType = "duration")]
        public string Start { get; set; }

        [XmlArrayItem("SlideChange", IsNullable = false)]
        public SessionPresentationSlideChange[] SlideChanges { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = UcsNamespace.Value)]
    public partial class SessionPresentationSlideChange {
        public string Title { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// An integer kept as text, like Bitrate.
        /// </summary>
        [XmlElement(DataType = "integer")]
        public string SlideNumber { get; set; }

        [XmlElement(DataType = "duration")]
        public string Time { get; set; }

        public string Url { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = UcsNamespace.Value)]
    public partial class SessionCut {
        /// <summary>
        /// Together with Duration this marks a span: Start "PT10S" with Duration "PT5S" ends at
        /// PT15S.
        /// </summary>
        [XmlElement(DataType = "duration")]
        public string Start { get; set; }

        [XmlElement(DataType = "duration")]
        public string Duration { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = UcsNamespace.Value)]
    public partial class SessionAttachment {
        public UCSFile File { get; set; }

        public string MimeType { get; set; }
    }

    /// <summary>
    /// Every XmlType and the XmlRoot in this file use this namespace. Changing it moves every
    /// element into another namespace, so documents already written in this one no longer match the
    /// classes.
    /// </summary>
    internal static class UcsNamespace {
        /// <summary>
        /// The namespace string must match the documents exactly, character for character.
        /// </summary>
        public const string Value = "http://tempuri.org/UniversalCaptureSpecification/v1";
    }
}
