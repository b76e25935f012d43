using System;
using System.Xml.Serialization;

namespace Talmevel.Server.Services
{
    // The session manifest (namespace of TalmevelSessionVideoType) that the watch folders write beside a video they hand
    // to the UCS upload folder, and that the UCS uploader reads: the session's title and date, and its videos, each
    // with the file(s) it is in, its start and its type. Plain XmlSerializer classes.

    [XmlType(AnonymousType = true, Namespace = TalmevelSessionNamespace.Value)]
    [XmlRoot(Namespace = TalmevelSessionNamespace.Value, IsNullable = false)]
    public partial class TalmevelSession
    {
        public string Title { get; set; }

        public DateTime Date { get; set; }

        [XmlArrayItem("Video", IsNullable = false)]
        public TalmevelSessionVideo[] Videos { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = TalmevelSessionNamespace.Value)]
    public partial class TalmevelSessionVideo
    {
        [XmlElement("Filename")]
        public TalmevelSessionVideoFilename[] Filename { get; set; }

        [XmlElement(DataType = "duration")]
        public string Start { get; set; }

        [XmlAttribute]
        public TalmevelSessionVideoType Type { get; set; }
    }

    /// <summary>
    /// A video's file: its name as the session keeps it (text) and the name of the file beside the manifest.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = TalmevelSessionNamespace.Value)]
    public partial class TalmevelSessionVideoFilename
    {
        [XmlAttribute]
        public string LocalFilename { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    internal static class TalmevelSessionNamespace
    {
        public const string Value = "http://talmevel.example/TalmevelSession/v1";
    }
}
