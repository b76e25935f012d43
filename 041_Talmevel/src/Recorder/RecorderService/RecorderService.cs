namespace Talmevel.Recorder.RecorderService {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1087.0")]
    public delegate void ClearSimpleSessionGroupsCacheKeyForCurrentUserCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
