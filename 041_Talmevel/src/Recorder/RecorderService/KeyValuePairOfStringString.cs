namespace Talmevel.Recorder.RecorderService
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class KeyValuePairOfStringString
    {
    }
}
