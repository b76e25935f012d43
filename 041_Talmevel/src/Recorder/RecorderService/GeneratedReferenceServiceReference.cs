namespace Talmevel.Recorder.RecorderService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void AddSessionCompletedEventHandler(object sender, AddSessionCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void BasicLoginWithOAuthCompletedEventHandler(object sender, BasicLoginWithOAuthCompletedEventArgs e);

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    public enum BroadcastType
    {
        OfflineRecording,

        HLSTalmevel,

        RTMP,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void ConfirmFolderExistsCompletedEventHandler(object sender, ConfirmFolderExistsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void CreateBroadcastExCompletedEventHandler(object sender, CreateBroadcastExCompletedEventArgs e);
}
