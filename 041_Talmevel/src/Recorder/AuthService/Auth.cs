/*
 * Wraps five authentication operations of the server as SOAP calls. Each operation has a blocking
 * method that sends through Invoke and casts the first returned value. It also has a pair of Async
 * overloads that send through InvokeAsync and report through that operation's Completed event. A
 * completed async call reaches a private handler through a callback delegate kept for each
 * operation. That handler wraps the outcome in an event-args class whose Result rethrows the
 * call's error before handing out the typed value.
 */
namespace Talmevel.Recorder.AuthService
{
    using System.Web.Services.Protocols;

    /// <summary>
    /// Client of the server's authentication service (SOAP 1.1, document/literal), in the usual ASMX client form.
    /// Callers set Url (ServiceLocations.GetAuthPublicAPILocationFromHostName) and share the recorder client's
    /// CookieContainer, so calls carry the login's auth cookie.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name = "AuthSoap", Namespace = "http://tempuri.org/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Auth : SoapHttpClientProtocol
    {
        /// <summary>
        /// Null until the first async call of its operation creates it; that one delegate is then
        /// reused for every later call on this instance.
        /// </summary>
        private System.Threading.SendOrPostCallback GetAuthenticatedUrlOperationCompleted;
        private System.Threading.SendOrPostCallback GetServerVersionOperationCompleted;
        private System.Threading.SendOrPostCallback LogOnWithExternalProviderOperationCompleted;
        private System.Threading.SendOrPostCallback LogOnWithPasswordOperationCompleted;
        private System.Threading.SendOrPostCallback ReportIntegrationInfoOperationCompleted;

        /// <summary>
        /// With wrapped, literal document style, the parameter names become the element names in
        /// the request, so renaming serverName or targetUrl changes the message the server
        /// receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetAuthenticatedUrl", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAuthenticatedUrl(string serverName, string targetUrl)
        {
            // Invoke blocks until the response arrives and returns its values in order; index 0 is
            // the operation's return value, and a SOAP fault is thrown here rather than returned.
            object[] results = this.Invoke("GetAuthenticatedUrl", new object[] { serverName, targetUrl });
            return ((string)(results[0]));
        }

        /// <summary>
        /// Raised only for calls started through the Async overloads, never for the blocking
        /// method.
        /// </summary>
        public event GetAuthenticatedUrlCompletedEventHandler GetAuthenticatedUrlCompleted;

        /// <summary>
        /// Passes a null userState, so a handler can't tell two overlapping calls of this operation
        /// apart.
        /// </summary>
        public void GetAuthenticatedUrlAsync(string serverName, string targetUrl)
        {
            this.GetAuthenticatedUrlAsync(serverName, targetUrl, null);
        }

        public void GetAuthenticatedUrlAsync(string serverName, string targetUrl, object userState)
        {
            if ((this.GetAuthenticatedUrlOperationCompleted == null))
            {
                this.GetAuthenticatedUrlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAuthenticatedUrlOperationCompleted);
            }
            // Returns at once; userState comes back unchanged in the completed event args, which
            // matches a result to its call.
            this.InvokeAsync("GetAuthenticatedUrl", new object[] { serverName, targetUrl }, this.GetAuthenticatedUrlOperationCompleted, userState);
        }

        /// <summary>
        /// Receives the InvokeCompletedEventArgs the base protocol builds when the call finishes;
        /// under the event-based async pattern it runs through the synchronization context of the
        /// thread that started the call, such as a UI thread.
        /// </summary>
        private void OnGetAuthenticatedUrlOperationCompleted(object arg)
        {
            // With no subscriber, the outcome, error included, is dropped without notice.
            if ((this.GetAuthenticatedUrlCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState pass through unchanged; it is reading
                // Result that surfaces Error.
                this.GetAuthenticatedUrlCompleted(this, new GetAuthenticatedUrlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetServerVersion", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetServerVersion()
        {
            // An empty argument array matches the operation's empty parameter list; results[0] is
            // the version text.
            object[] results = this.Invoke("GetServerVersion", new object[] {  });
            return ((string)(results[0]));
        }

        public event GetServerVersionCompletedEventHandler GetServerVersionCompleted;

        public void GetServerVersionAsync()
        {
            this.GetServerVersionAsync(null);
        }

        public void GetServerVersionAsync(object userState)
        {
            if ((this.GetServerVersionOperationCompleted == null))
            {
                this.GetServerVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetServerVersionOperationCompleted);
            }
            this.InvokeAsync("GetServerVersion", new object[] {  }, this.GetServerVersionOperationCompleted, userState);
        }

        private void OnGetServerVersionOperationCompleted(object arg)
        {
            if ((this.GetServerVersionCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetServerVersionCompleted(this, new GetServerVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/LogOnWithExternalProvider", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool LogOnWithExternalProvider(string userKey, string loginPasswordHash)
        {
            // Unboxes results[0] as bool, so a null value throws NullReferenceException here
            // instead of giving false.
            object[] results = this.Invoke("LogOnWithExternalProvider", new object[] { userKey, loginPasswordHash });
            return ((bool)(results[0]));
        }

        public event LogOnWithExternalProviderCompletedEventHandler LogOnWithExternalProviderCompleted;

        public void LogOnWithExternalProviderAsync(string userKey, string loginPasswordHash)
        {
            this.LogOnWithExternalProviderAsync(userKey, loginPasswordHash, null);
        }

        public void LogOnWithExternalProviderAsync(string userKey, string loginPasswordHash, object userState)
        {
            if ((this.LogOnWithExternalProviderOperationCompleted == null))
            {
                this.LogOnWithExternalProviderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogOnWithExternalProviderOperationCompleted);
            }
            this.InvokeAsync("LogOnWithExternalProvider", new object[] { userKey, loginPasswordHash }, this.LogOnWithExternalProviderOperationCompleted, userState);
        }

        private void OnLogOnWithExternalProviderOperationCompleted(object arg)
        {
            if ((this.LogOnWithExternalProviderCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LogOnWithExternalProviderCompleted(this, new LogOnWithExternalProviderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/LogOnWithPassword", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool LogOnWithPassword(string userName, string password)
        {
            // A false result and a thrown fault are different outcomes: the first is the server's
            // answer, the second means no answer was parsed.
            object[] results = this.Invoke("LogOnWithPassword", new object[] { userName, password });
            return ((bool)(results[0]));
        }

        public event LogOnWithPasswordCompletedEventHandler LogOnWithPasswordCompleted;

        public void LogOnWithPasswordAsync(string userName, string password)
        {
            this.LogOnWithPasswordAsync(userName, password, null);
        }

        public void LogOnWithPasswordAsync(string userName, string password, object userState)
        {
            if ((this.LogOnWithPasswordOperationCompleted == null))
            {
                this.LogOnWithPasswordOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogOnWithPasswordOperationCompleted);
            }
            this.InvokeAsync("LogOnWithPassword", new object[] { userName, password }, this.LogOnWithPasswordOperationCompleted, userState);
        }

        private void OnLogOnWithPasswordOperationCompleted(object arg)
        {
            if ((this.LogOnWithPasswordCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LogOnWithPasswordCompleted(this, new LogOnWithPasswordCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ReportIntegrationInfo", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ReportIntegrationInfo(string integrationInfo)
        {
            // The operation returns nothing, so the result array Invoke gives back is not read.
            this.Invoke("ReportIntegrationInfo", new object[] { integrationInfo });
        }

        public event ReportIntegrationInfoCompletedEventHandler ReportIntegrationInfoCompleted;

        public void ReportIntegrationInfoAsync(string integrationInfo)
        {
            this.ReportIntegrationInfoAsync(integrationInfo, null);
        }

        public void ReportIntegrationInfoAsync(string integrationInfo, object userState)
        {
            if ((this.ReportIntegrationInfoOperationCompleted == null))
            {
                this.ReportIntegrationInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReportIntegrationInfoOperationCompleted);
            }
            this.InvokeAsync("ReportIntegrationInfo", new object[] { integrationInfo }, this.ReportIntegrationInfoOperationCompleted, userState);
        }

        private void OnReportIntegrationInfoOperationCompleted(object arg)
        {
            if ((this.ReportIntegrationInfoCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // With no result value, the generic AsyncCompletedEventArgs is used and Results is
                // discarded; handlers read Error and Cancelled directly.
                this.ReportIntegrationInfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }

    public partial class GetAuthenticatedUrlCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        /// <summary>
        /// The response values as the base returned them, reachable only through Result.
        /// </summary>
        private object[] results;

        internal GetAuthenticatedUrlCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public string Result
        {
            get
            {
                // Throws TargetInvocationException wrapping Error when the call failed, or
                // InvalidOperationException when it was cancelled, so results[0] is read only
                // after a successful call.
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class GetServerVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetServerVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public string Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // A subscriber that reads Result without checking Error gets the exception here
                // instead of a version string.
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class LogOnWithExternalProviderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal LogOnWithExternalProviderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public bool Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Because a failed or cancelled call throws above, a false returned here is always
                // the server's own answer.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class LogOnWithPasswordCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal LogOnWithPasswordCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public bool Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
}
