namespace Talmevel.Recorder.RecorderService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    public enum PreferredContentStoreType
    {
        UncContentStore,
        S3ContentStore,
        S3AwsExeContentStore,
    }
}
