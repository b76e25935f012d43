using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Talmevel.Server.Services
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://talmevel.example/TalmevelSession/v1")]
    public enum TalmevelSessionVideoType
    {
        Primary,

        Secondary,

        Audio,

        Presentation,

        Mp4,
    }
}
