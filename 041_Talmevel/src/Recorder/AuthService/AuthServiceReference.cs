namespace Talmevel.Recorder.AuthService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void GetAuthenticatedUrlCompletedEventHandler(object sender, GetAuthenticatedUrlCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void GetServerVersionCompletedEventHandler(object sender, GetServerVersionCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void LogOnWithExternalProviderCompletedEventHandler(object sender, LogOnWithExternalProviderCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void LogOnWithPasswordCompletedEventHandler(object sender, LogOnWithPasswordCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void ReportIntegrationInfoCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
