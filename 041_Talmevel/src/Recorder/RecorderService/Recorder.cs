/*
 * Exposes the server's recorder operations as blocking and event-based calls over one
 * SoapHttpClientProtocol instance. Each synchronous method hands its arguments, in parameter
 * order, to Invoke under its own method name and casts element 0 of the returned object array. An
 * Async twin sends the same array through InvokeAsync, and a lazily built callback turns the
 * protocol's completion into a typed Completed event. The event-argument classes carry that array
 * and hand out element 0 as Result only after rethrowing any error or cancellation. Every call
 * shares the instance's Url, CookieContainer and Timeout, and the Polly retry policy at the end
 * both sets that Timeout and repeats calls after network failures.
 */
namespace Talmevel.Recorder.RecorderService
{
    using System;
    using System.ComponentModel;
    using System.Net;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using Polly;
    using Talmevel.LoggerLib;

    /// <summary>
    /// Client of the server's recorder web service (SOAP 1.1, document/literal, namespace http://tempuri.org/), in
    /// the usual ASMX client form: each operation posts its arguments under its SOAP action and reads the wrapped
    /// result; the ...Async forms raise ...Completed with the call's user state. Callers set Url (the service's
    /// RecorderService.svc address), CookieContainer (the login's auth cookie comes back in it) and UserAgent.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name = "RecorderSoap", Namespace = "http://tempuri.org/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ClientInfo))]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Recorder : SoapHttpClientProtocol
    {
        /// <summary>
        /// One cached callback per operation that has an Async form. Each stays null until the
        /// first Async call of its operation and is reused afterwards. Operations without an Async
        /// form, such as GetOpenSessionsForFolder, have no field here.
        /// </summary>
        private System.Threading.SendOrPostCallback LoginWithPasswordOperationCompleted;
        private System.Threading.SendOrPostCallback LoginWithCookieOperationCompleted;
        private System.Threading.SendOrPostCallback LoginWithOAuthOperationCompleted;
        private System.Threading.SendOrPostCallback BasicLoginWithOAuthOperationCompleted;
        private System.Threading.SendOrPostCallback LogoutOperationCompleted;
        private System.Threading.SendOrPostCallback GetAllProvidersOperationCompleted;
        private System.Threading.SendOrPostCallback GetBrowserWebCompatibilityOperationCompleted;
        private System.Threading.SendOrPostCallback GetSessionsOperationCompleted;
        private System.Threading.SendOrPostCallback GetSessionGroupsOperationCompleted;
        private System.Threading.SendOrPostCallback AddSessionOperationCompleted;
        private System.Threading.SendOrPostCallback DeleteSessionOperationCompleted;
        private System.Threading.SendOrPostCallback DeleteSessionIfEmptyOperationCompleted;
        private System.Threading.SendOrPostCallback DeleteStreamsOperationCompleted;
        private System.Threading.SendOrPostCallback ConfirmFolderExistsOperationCompleted;
        private System.Threading.SendOrPostCallback ClearSimpleSessionGroupsCacheKeyForCurrentUserOperationCompleted;
        private System.Threading.SendOrPostCallback CreateBroadcastExOperationCompleted;

        /// <summary>
        /// Sets nothing itself. Url, Timeout and UserAgent keep the protocol's defaults, and
        /// CookieContainer starts null, so no cookie is carried between calls until the caller
        /// assigns a container.
        /// </summary>
        public Recorder()
        {
        }

        /// <summary>
        /// The time a call may take (the protocol's Timeout, in milliseconds).
        /// </summary>
        public TimeSpan RequestTimeout
        {
            // Reads the protocol's int millisecond Timeout, so the default 100000 reads as
            // 00:01:40. An infinite Timeout of -1 reads as a negative one-millisecond span.
            get { return TimeSpan.FromMilliseconds(this.Timeout); }
            // The cast truncates to whole milliseconds, so 2.5 seconds becomes 2500 and 1.9
            // milliseconds becomes 1. The value set here applies to every later call on this
            // instance, synchronous or Async.
            set { this.Timeout = (int)value.TotalMilliseconds; }
        }

        /// <summary>
        /// This attribute's action, namespaces, literal use and wrapped style decide the request
        /// envelope. The Async form below has no attribute of its own and is served by this one,
        /// because the protocol looks the metadata up by the method name string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/LoginWithPassword", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LoginResult LoginWithPassword(string userName, string password, string clientVersion, MachineInfo machineInfo)
        {
            // Serializes the four arguments in signature order and blocks until the reply arrives
            // or Timeout passes. A fault returned by the service surfaces as SoapException, and a
            // transport failure as WebException.
            object[] results = this.Invoke("LoginWithPassword", new object[] { userName, password, clientVersion, machineInfo });
            // Element 0 of the result array is the deserialized return value. The login outcome is
            // not inspected here, so callers read it from the returned object.
            return ((LoginResult)(results[0]));
        }

        /// <summary>
        /// Raised once per LoginWithPasswordAsync call, whether it succeeded, failed or was
        /// cancelled.
        /// </summary>
        public event LoginWithPasswordCompletedEventHandler LoginWithPasswordCompleted;

        /// <summary>
        /// Passes a null user state, so handlers of overlapping calls can't tell them apart through
        /// UserState.
        /// </summary>
        public void LoginWithPasswordAsync(string userName, string password, string clientVersion, MachineInfo machineInfo)
        {
            // Forwards to the overload below, which does the actual work.
            this.LoginWithPasswordAsync(userName, password, clientVersion, machineInfo, null);
        }

        /// <summary>
        /// Returns at once. The reply is reported through LoginWithPasswordCompleted, with
        /// userState handed back unchanged in the event arguments.
        /// </summary>
        public void LoginWithPasswordAsync(string userName, string password, string clientVersion, MachineInfo machineInfo, object userState)
        {
            // Builds the callback delegate on the first call only and keeps it in its field for
            // every later call.
            if ((this.LoginWithPasswordOperationCompleted == null))
            {
                this.LoginWithPasswordOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoginWithPasswordOperationCompleted);
            }
            // The name string must match the synchronous method's name, since the protocol reads
            // the SOAP metadata from that method. Renaming one without the other breaks both
            // forms.
            this.InvokeAsync("LoginWithPassword", new object[] { userName, password, clientVersion, machineInfo }, this.LoginWithPasswordOperationCompleted, userState);
        }

        /// <summary>
        /// Runs when the call completes. It is posted through the synchronization context that was
        /// current when InvokeAsync was called, so a call started on a UI thread reports back on
        /// that thread.
        /// </summary>
        private void OnLoginWithPasswordOperationCompleted(object arg)
        {
            // With no subscriber the completion is dropped, together with any error it carries.
            if ((this.LoginWithPasswordCompleted != null))
            {
                // The protocol passes an InvokeCompletedEventArgs holding the result array, any
                // exception, the cancel flag and the caller's user state.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies those four values into the typed arguments. Their Result rethrows Error
                // before reading the array, so handlers should check Error and Cancelled first.
                this.LoginWithPasswordCompleted(this, new LoginWithPasswordCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// No password is sent. Like every call, this request carries whatever cookies the
        /// CookieContainer holds for Url, and none if the container is null.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/LoginWithCookie", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LoginResult LoginWithCookie(string userName, string clientVersion, MachineInfo machineInfo)
        {
            // userName, clientVersion and machineInfo are sent in this order, matching the
            // method's parameters.
            object[] results = this.Invoke("LoginWithCookie", new object[] { userName, clientVersion, machineInfo });
            return ((LoginResult)(results[0]));
        }

        /// <summary>
        /// Raised once per LoginWithCookieAsync call, after success, failure or cancellation.
        /// </summary>
        public event LoginWithCookieCompletedEventHandler LoginWithCookieCompleted;

        public void LoginWithCookieAsync(string userName, string clientVersion, MachineInfo machineInfo)
        {
            // Null user state, as in the other overloads without a userState parameter.
            this.LoginWithCookieAsync(userName, clientVersion, machineInfo, null);
        }

        public void LoginWithCookieAsync(string userName, string clientVersion, MachineInfo machineInfo, object userState)
        {
            // Same lazy, once-only creation of the completion callback as for LoginWithPassword.
            if ((this.LoginWithCookieOperationCompleted == null))
            {
                this.LoginWithCookieOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoginWithCookieOperationCompleted);
            }
            // The argument array's order must match LoginWithCookie's parameters, since the
            // serializer maps values to that method's signature by position.
            this.InvokeAsync("LoginWithCookie", new object[] { userName, clientVersion, machineInfo }, this.LoginWithCookieOperationCompleted, userState);
        }

        private void OnLoginWithCookieOperationCompleted(object arg)
        {
            // No subscriber means the result and any error are discarded.
            if ((this.LoginWithCookieCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Result on these arguments yields the LoginResult or rethrows the call's error.
                this.LoginWithCookieCompleted(this, new LoginWithCookieCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Same parameter shape as LoginWithCookie, except that oauthInfo takes the place of
        /// userName.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/LoginWithOAuth", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LoginResult LoginWithOAuth(string oauthInfo, string clientVersion, MachineInfo machineInfo)
        {
            // oauthInfo is sent as an opaque string; this client neither builds nor parses it.
            object[] results = this.Invoke("LoginWithOAuth", new object[] { oauthInfo, clientVersion, machineInfo });
            return ((LoginResult)(results[0]));
        }

        public event LoginWithOAuthCompletedEventHandler LoginWithOAuthCompleted;

        public void LoginWithOAuthAsync(string oauthInfo, string clientVersion, MachineInfo machineInfo)
        {
            // Null user state for callers that don't need to match replies to calls.
            this.LoginWithOAuthAsync(oauthInfo, clientVersion, machineInfo, null);
        }

        public void LoginWithOAuthAsync(string oauthInfo, string clientVersion, MachineInfo machineInfo, object userState)
        {
            // Callback created on the first LoginWithOAuthAsync call and cached.
            if ((this.LoginWithOAuthOperationCompleted == null))
            {
                this.LoginWithOAuthOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoginWithOAuthOperationCompleted);
            }
            // Shares the LoginWithOAuth metadata through the name string; the arguments must stay
            // in that method's order.
            this.InvokeAsync("LoginWithOAuth", new object[] { oauthInfo, clientVersion, machineInfo }, this.LoginWithOAuthOperationCompleted, userState);
        }

        private void OnLoginWithOAuthOperationCompleted(object arg)
        {
            if ((this.LoginWithOAuthCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Handlers read the LoginResult through Result after checking Error.
                this.LoginWithOAuthCompleted(this, new LoginWithOAuthCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Identical parameters and result type to LoginWithOAuth; only the SOAP action and the
        /// wrapper element names differ.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/BasicLoginWithOAuth", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LoginResult BasicLoginWithOAuth(string oauthInfo, string clientVersion, MachineInfo machineInfo)
        {
            // Arguments go out in the order oauthInfo, clientVersion, machineInfo.
            object[] results = this.Invoke("BasicLoginWithOAuth", new object[] { oauthInfo, clientVersion, machineInfo });
            return ((LoginResult)(results[0]));
        }

        public event BasicLoginWithOAuthCompletedEventHandler BasicLoginWithOAuthCompleted;

        public void BasicLoginWithOAuthAsync(string oauthInfo, string clientVersion, MachineInfo machineInfo)
        {
            // Null user state, as for the other logins.
            this.BasicLoginWithOAuthAsync(oauthInfo, clientVersion, machineInfo, null);
        }

        public void BasicLoginWithOAuthAsync(string oauthInfo, string clientVersion, MachineInfo machineInfo, object userState)
        {
            // Callback built on first use, as for the other operations.
            if ((this.BasicLoginWithOAuthOperationCompleted == null))
            {
                this.BasicLoginWithOAuthOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBasicLoginWithOAuthOperationCompleted);
            }
            // The name string ties this call to BasicLoginWithOAuth's metadata, not to
            // LoginWithOAuth's, even though the arguments look the same.
            this.InvokeAsync("BasicLoginWithOAuth", new object[] { oauthInfo, clientVersion, machineInfo }, this.BasicLoginWithOAuthOperationCompleted, userState);
        }

        private void OnBasicLoginWithOAuthOperationCompleted(object arg)
        {
            if ((this.BasicLoginWithOAuthCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the completion only when BasicLoginWithOAuthCompleted has a subscriber.
                this.BasicLoginWithOAuthCompleted(this, new BasicLoginWithOAuthCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Takes no arguments and returns nothing. The reply is still awaited, so a fault or a
        /// network failure still throws.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Logout", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Logout()
        {
            // The returned array holds no return value and is ignored.
            this.Invoke("Logout", new object[] {  });
        }

        /// <summary>
        /// Handlers get only Error, Cancelled and UserState, since Logout has no result.
        /// </summary>
        public event LogoutCompletedEventHandler LogoutCompleted;

        public void LogoutAsync()
        {
            // Null user state.
            this.LogoutAsync(null);
        }

        public void LogoutAsync(object userState)
        {
            if ((this.LogoutOperationCompleted == null))
            {
                this.LogoutOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogoutOperationCompleted);
            }
            // Sends an empty argument array, matching Logout's empty parameter list.
            this.InvokeAsync("Logout", new object[] {  }, this.LogoutOperationCompleted, userState);
        }

        private void OnLogoutOperationCompleted(object arg)
        {
            if ((this.LogoutCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Uses the base AsyncCompletedEventArgs because there is no result array to
                // expose.
                this.LogoutCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Returns the service's provider list. An absent result element deserializes to null and
        /// an empty one to a zero-length array, so callers should allow for both.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetAllProviders", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CourseCastMembershipProvider[] GetAllProviders()
        {
            // Empty argument array, so the request body is just the wrapper element.
            object[] results = this.Invoke("GetAllProviders", new object[] {  });
            return ((CourseCastMembershipProvider[])(results[0]));
        }

        public event GetAllProvidersCompletedEventHandler GetAllProvidersCompleted;

        public void GetAllProvidersAsync()
        {
            this.GetAllProvidersAsync(null);
        }

        public void GetAllProvidersAsync(object userState)
        {
            if ((this.GetAllProvidersOperationCompleted == null))
            {
                this.GetAllProvidersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllProvidersOperationCompleted);
            }
            // Same name-based lookup as the synchronous GetAllProviders.
            this.InvokeAsync("GetAllProviders", new object[] {  }, this.GetAllProvidersOperationCompleted, userState);
        }

        private void OnGetAllProvidersOperationCompleted(object arg)
        {
            if ((this.GetAllProvidersCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Result on the typed arguments rethrows a failure before casting element 0 to the
                // provider array.
                this.GetAllProvidersCompleted(this, new GetAllProvidersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Returns the service's int answer, which is passed through without interpretation here.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetBrowserWebCompatibility", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetBrowserWebCompatibility()
        {
            object[] results = this.Invoke("GetBrowserWebCompatibility", new object[] {  });
            // Unboxes the int that the serializer produced from the reply; a cast to any other
            // numeric type would throw.
            return ((int)(results[0]));
        }

        public event GetBrowserWebCompatibilityCompletedEventHandler GetBrowserWebCompatibilityCompleted;

        public void GetBrowserWebCompatibilityAsync()
        {
            this.GetBrowserWebCompatibilityAsync(null);
        }

        public void GetBrowserWebCompatibilityAsync(object userState)
        {
            if ((this.GetBrowserWebCompatibilityOperationCompleted == null))
            {
                this.GetBrowserWebCompatibilityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBrowserWebCompatibilityOperationCompleted);
            }
            // No arguments. The int arrives through
            // GetBrowserWebCompatibilityCompletedEventArgs.Result.
            this.InvokeAsync("GetBrowserWebCompatibility", new object[] {  }, this.GetBrowserWebCompatibilityOperationCompleted, userState);
        }

        private void OnGetBrowserWebCompatibilityOperationCompleted(object arg)
        {
            if ((this.GetBrowserWebCompatibilityCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetBrowserWebCompatibilityCompleted(this, new GetBrowserWebCompatibilityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Sends all session IDs in one request as a single array parameter.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetSessions", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SimpleSession[] GetSessions(System.Guid[] sessionIDs)
        {
            // The service decides the length and order of the returned sessions relative to
            // sessionIDs; this method does not match them up.
            object[] results = this.Invoke("GetSessions", new object[] { sessionIDs });
            return ((SimpleSession[])(results[0]));
        }

        public event GetSessionsCompletedEventHandler GetSessionsCompleted;

        public void GetSessionsAsync(System.Guid[] sessionIDs)
        {
            this.GetSessionsAsync(sessionIDs, null);
        }

        public void GetSessionsAsync(System.Guid[] sessionIDs, object userState)
        {
            if ((this.GetSessionsOperationCompleted == null))
            {
                this.GetSessionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSessionsOperationCompleted);
            }
            // The ID array goes in as one element of the argument array, not spread out, since
            // GetSessions has a single parameter.
            this.InvokeAsync("GetSessions", new object[] { sessionIDs }, this.GetSessionsOperationCompleted, userState);
        }

        private void OnGetSessionsOperationCompleted(object arg)
        {
            if ((this.GetSessionsCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSessionsCompleted(this, new GetSessionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Takes no arguments. The groups returned depend only on what the service makes of the
        /// request and the cookies it carries.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetSessionGroups", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SimpleSessionGroup[] GetSessionGroups()
        {
            object[] results = this.Invoke("GetSessionGroups", new object[] {  });
            return ((SimpleSessionGroup[])(results[0]));
        }

        public event GetSessionGroupsCompletedEventHandler GetSessionGroupsCompleted;

        public void GetSessionGroupsAsync()
        {
            this.GetSessionGroupsAsync(null);
        }

        public void GetSessionGroupsAsync(object userState)
        {
            if ((this.GetSessionGroupsOperationCompleted == null))
            {
                this.GetSessionGroupsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSessionGroupsOperationCompleted);
            }
            // Empty argument array, as for the synchronous form.
            this.InvokeAsync("GetSessionGroups", new object[] {  }, this.GetSessionGroupsOperationCompleted, userState);
        }

        private void OnGetSessionGroupsOperationCompleted(object arg)
        {
            if ((this.GetSessionGroupsCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSessionGroupsCompleted(this, new GetSessionGroupsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Has no Async form, so callers use this blocking call, possibly wrapped in the retry
        /// policy.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetOpenSessionsForFolder", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SimpleSession[] GetOpenSessionsForFolder(System.Guid folderID)
        {
            // folderID goes out as the single wrapped argument, and the reply is an array of
            // sessions.
            object[] results = this.Invoke("GetOpenSessionsForFolder", new object[] { folderID });
            return ((SimpleSession[])(results[0]));
        }

        /// <summary>
        /// Blocking only, with no Async form; returns one session for the given ID.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetWriteableSession", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SimpleSession GetWriteableSession(System.Guid sessionID)
        {
            object[] results = this.Invoke("GetWriteableSession", new object[] { sessionID });
            return ((SimpleSession)(results[0]));
        }

        /// <summary>
        /// Blocking only; the group counterpart of GetWriteableSession, keyed by sessionGroupID.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetWriteableSessionGroup", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SimpleSessionGroup GetWriteableSessionGroup(System.Guid sessionGroupID)
        {
            object[] results = this.Invoke("GetWriteableSessionGroup", new object[] { sessionGroupID });
            return ((SimpleSessionGroup)(results[0]));
        }

        /// <summary>
        /// Creates a session under sessionGroupID with the given name and broadcast flag, and
        /// returns the service's description of it.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AddSession", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SimpleSession AddSession(System.Guid sessionGroupID, string name, bool isBroadcast)
        {
            // Arguments go out in the order group ID, name, broadcast flag.
            object[] results = this.Invoke("AddSession", new object[] { sessionGroupID, name, isBroadcast });
            return ((SimpleSession)(results[0]));
        }

        public event AddSessionCompletedEventHandler AddSessionCompleted;

        public void AddSessionAsync(System.Guid sessionGroupID, string name, bool isBroadcast)
        {
            this.AddSessionAsync(sessionGroupID, name, isBroadcast, null);
        }

        public void AddSessionAsync(System.Guid sessionGroupID, string name, bool isBroadcast, object userState)
        {
            if ((this.AddSessionOperationCompleted == null))
            {
                this.AddSessionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddSessionOperationCompleted);
            }
            // The argument order must stay the same as AddSession's parameter list.
            this.InvokeAsync("AddSession", new object[] { sessionGroupID, name, isBroadcast }, this.AddSessionOperationCompleted, userState);
        }

        private void OnAddSessionOperationCompleted(object arg)
        {
            if ((this.AddSessionCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Result yields the created SimpleSession or rethrows the call's error.
                this.AddSessionCompleted(this, new AddSessionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Blocking only; returns the service's AddSessionGroupResult for the new group.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AddSessionGroupEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AddSessionGroupResult AddSessionGroupEx(string name, string description, bool isPublic)
        {
            // name, description and isPublic are sent in signature order.
            object[] results = this.Invoke("AddSessionGroupEx", new object[] { name, description, isPublic });
            return ((AddSessionGroupResult)(results[0]));
        }

        /// <summary>
        /// Sends the whole SimpleSession object rather than just an ID, and returns the service's
        /// bool answer.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DeleteSession", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteSession(SimpleSession session)
        {
            // Element 0 is the boxed bool the service returned.
            object[] results = this.Invoke("DeleteSession", new object[] { session });
            return ((bool)(results[0]));
        }

        public event DeleteSessionCompletedEventHandler DeleteSessionCompleted;

        public void DeleteSessionAsync(SimpleSession session)
        {
            this.DeleteSessionAsync(session, null);
        }

        public void DeleteSessionAsync(SimpleSession session, object userState)
        {
            if ((this.DeleteSessionOperationCompleted == null))
            {
                this.DeleteSessionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteSessionOperationCompleted);
            }
            // The session object is serialized as a whole, as in the blocking form.
            this.InvokeAsync("DeleteSession", new object[] { session }, this.DeleteSessionOperationCompleted, userState);
        }

        private void OnDeleteSessionOperationCompleted(object arg)
        {
            if ((this.DeleteSessionCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // DeleteSessionCompletedEventArgs.Result gives that bool once the call has neither
                // failed nor been cancelled.
                this.DeleteSessionCompleted(this, new DeleteSessionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Returns nothing, so whether the session was deleted can't be read from this call.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DeleteSessionIfEmpty", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteSessionIfEmpty(SimpleSession session)
        {
            // Any result array is discarded; only an exception signals failure.
            this.Invoke("DeleteSessionIfEmpty", new object[] { session });
        }

        public event DeleteSessionIfEmptyCompletedEventHandler DeleteSessionIfEmptyCompleted;

        public void DeleteSessionIfEmptyAsync(SimpleSession session)
        {
            this.DeleteSessionIfEmptyAsync(session, null);
        }

        public void DeleteSessionIfEmptyAsync(SimpleSession session, object userState)
        {
            if ((this.DeleteSessionIfEmptyOperationCompleted == null))
            {
                this.DeleteSessionIfEmptyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteSessionIfEmptyOperationCompleted);
            }
            // Same single-argument array as the blocking DeleteSessionIfEmpty.
            this.InvokeAsync("DeleteSessionIfEmpty", new object[] { session }, this.DeleteSessionIfEmptyOperationCompleted, userState);
        }

        private void OnDeleteSessionIfEmptyOperationCompleted(object arg)
        {
            if ((this.DeleteSessionIfEmptyCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Base arguments only, since DeleteSessionIfEmpty returns nothing.
                this.DeleteSessionIfEmptyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Sends all stream IDs as one array in a single request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DeleteStreams", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteStreams(System.Guid[] streamIDs)
        {
            // Returns nothing; a failure shows only as an exception.
            this.Invoke("DeleteStreams", new object[] { streamIDs });
        }

        public event DeleteStreamsCompletedEventHandler DeleteStreamsCompleted;

        public void DeleteStreamsAsync(System.Guid[] streamIDs)
        {
            this.DeleteStreamsAsync(streamIDs, null);
        }

        public void DeleteStreamsAsync(System.Guid[] streamIDs, object userState)
        {
            if ((this.DeleteStreamsOperationCompleted == null))
            {
                this.DeleteStreamsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteStreamsOperationCompleted);
            }
            // The ID array is one argument, matching DeleteStreams' single parameter.
            this.InvokeAsync("DeleteStreams", new object[] { streamIDs }, this.DeleteStreamsOperationCompleted, userState);
        }

        private void OnDeleteStreamsOperationCompleted(object arg)
        {
            if ((this.DeleteStreamsCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Handlers learn only whether the call failed or was cancelled.
                this.DeleteStreamsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Blocking only, with no Async form; sends the event target IDs as a single array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DeleteEventTargets", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteEventTargets(System.Guid[] eventTargetIDs)
        {
            this.Invoke("DeleteEventTargets", new object[] { eventTargetIDs });
        }

        /// <summary>
        /// Returns the service's bool for folderID.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ConfirmFolderExists", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ConfirmFolderExists(System.Guid folderID)
        {
            // Element 0 is the boxed bool answer.
            object[] results = this.Invoke("ConfirmFolderExists", new object[] { folderID });
            return ((bool)(results[0]));
        }

        public event ConfirmFolderExistsCompletedEventHandler ConfirmFolderExistsCompleted;

        public void ConfirmFolderExistsAsync(System.Guid folderID)
        {
            this.ConfirmFolderExistsAsync(folderID, null);
        }

        public void ConfirmFolderExistsAsync(System.Guid folderID, object userState)
        {
            if ((this.ConfirmFolderExistsOperationCompleted == null))
            {
                this.ConfirmFolderExistsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConfirmFolderExistsOperationCompleted);
            }
            // folderID is boxed into the argument array, and the serializer writes it as a GUID
            // string.
            this.InvokeAsync("ConfirmFolderExists", new object[] { folderID }, this.ConfirmFolderExistsOperationCompleted, userState);
        }

        private void OnConfirmFolderExistsOperationCompleted(object arg)
        {
            if ((this.ConfirmFolderExistsCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Result gives the bool or rethrows a failure.
                this.ConfirmFolderExistsCompleted(this, new ConfirmFolderExistsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Takes no arguments and returns nothing. The request carries no identity beyond what the
        /// protocol sends with every call, such as cookies.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ClearSimpleSessionGroupsCacheKeyForCurrentUser", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ClearSimpleSessionGroupsCacheKeyForCurrentUser()
        {
            this.Invoke("ClearSimpleSessionGroupsCacheKeyForCurrentUser", new object[] {  });
        }

        public event ClearSimpleSessionGroupsCacheKeyForCurrentUserCompletedEventHandler ClearSimpleSessionGroupsCacheKeyForCurrentUserCompleted;

        public void ClearSimpleSessionGroupsCacheKeyForCurrentUserAsync()
        {
            this.ClearSimpleSessionGroupsCacheKeyForCurrentUserAsync(null);
        }

        public void ClearSimpleSessionGroupsCacheKeyForCurrentUserAsync(object userState)
        {
            if ((this.ClearSimpleSessionGroupsCacheKeyForCurrentUserOperationCompleted == null))
            {
                this.ClearSimpleSessionGroupsCacheKeyForCurrentUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnClearSimpleSessionGroupsCacheKeyForCurrentUserOperationCompleted);
            }
            // Empty argument array, as for the blocking form.
            this.InvokeAsync("ClearSimpleSessionGroupsCacheKeyForCurrentUser", new object[] {  }, this.ClearSimpleSessionGroupsCacheKeyForCurrentUserOperationCompleted, userState);
        }

        private void OnClearSimpleSessionGroupsCacheKeyForCurrentUserOperationCompleted(object arg)
        {
            if ((this.ClearSimpleSessionGroupsCacheKeyForCurrentUserCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Base arguments only; there is no result.
                this.ClearSimpleSessionGroupsCacheKeyForCurrentUserCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Blocking only. Sends five arguments in order; recorderType, an enum, is serialized by
        /// its XML name, so renaming a member changes what the service receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/StartRecordingEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RecordingRegInfoEx StartRecordingEx(SessionRegInfo sessionInfo, System.Guid sessionID, StreamInfo[] streams, MachineInfo machineInfo, RecorderType recorderType)
        {
            object[] results = this.Invoke("StartRecordingEx", new object[] { sessionInfo, sessionID, streams, machineInfo, recorderType });
            // Element 0 is the RecordingRegInfoEx the service returned.
            return ((RecordingRegInfoEx)(results[0]));
        }

        /// <summary>
        /// Blocking only. startTime is nullable, and a null value is handed to the serializer as
        /// such.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/StartStreamWithStartTime", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void StartStreamWithStartTime(System.Guid sessionID, StreamInfo stream, System.Nullable<System.DateTime> startTime)
        {
            // Returns nothing; only an exception reports failure.
            this.Invoke("StartStreamWithStartTime", new object[] { sessionID, stream, startTime });
        }

        /// <summary>
        /// Blocking only; sends a single stream ID.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/StopStream", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void StopStream(System.Guid streamID)
        {
            this.Invoke("StopStream", new object[] { streamID });
        }

        /// <summary>
        /// Blocking only. properties is an array of string pairs rather than a dictionary, because
        /// the XML serializer can't serialize dictionaries. timeOffset travels as an xs:double.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SessionHeartbeatWithClientInfo", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SessionHeartbeatWithClientInfo(string machineSID, System.Guid sessionID, StreamInfo[] streams, double timeOffset, ClientInfo clientInfo, KeyValuePairOfStringString[] properties)
        {
            // Six arguments, sent in signature order.
            this.Invoke("SessionHeartbeatWithClientInfo", new object[] { machineSID, sessionID, streams, timeOffset, clientInfo, properties });
        }

        /// <summary>
        /// Creates a broadcast for streamID of the given type and returns the resulting
        /// BroadcastChannel.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CreateBroadcastEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BroadcastChannel CreateBroadcastEx(System.Guid streamID, BroadcastType broadcastType)
        {
            // Element 0 holds the deserialized BroadcastChannel.
            object[] results = this.Invoke("CreateBroadcastEx", new object[] { streamID, broadcastType });
            return ((BroadcastChannel)(results[0]));
        }

        public event CreateBroadcastExCompletedEventHandler CreateBroadcastExCompleted;

        public void CreateBroadcastExAsync(System.Guid streamID, BroadcastType broadcastType)
        {
            this.CreateBroadcastExAsync(streamID, broadcastType, null);
        }

        public void CreateBroadcastExAsync(System.Guid streamID, BroadcastType broadcastType, object userState)
        {
            if ((this.CreateBroadcastExOperationCompleted == null))
            {
                this.CreateBroadcastExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateBroadcastExOperationCompleted);
            }
            // Arguments go out as stream ID, then broadcast type, matching CreateBroadcastEx.
            this.InvokeAsync("CreateBroadcastEx", new object[] { streamID, broadcastType }, this.CreateBroadcastExOperationCompleted, userState);
        }

        private void OnCreateBroadcastExOperationCompleted(object arg)
        {
            if ((this.CreateBroadcastExCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Result gives the BroadcastChannel or rethrows the call's error.
                this.CreateBroadcastExCompleted(this, new CreateBroadcastExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Blocking only. lastQuestionTime is written as xs:dateTime, with the offset the
        /// serializer derives from the value's Kind: Utc gets Z, Local its offset, and Unspecified
        /// none.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetBroadcastData", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RecorderBroadcastData GetBroadcastData(System.Guid sessionID, System.DateTime lastQuestionTime)
        {
            // sessionID and lastQuestionTime are sent in signature order.
            object[] results = this.Invoke("GetBroadcastData", new object[] { sessionID, lastQuestionTime });
            return ((RecorderBroadcastData)(results[0]));
        }

        /// <summary>
        /// Sends the manifest as a single string and returns the service's bool answer.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/FinalizeRecording", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool FinalizeRecording(string recordingManifest)
        {
            object[] results = this.Invoke("FinalizeRecording", new object[] { recordingManifest });
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Wrapped replies with out parameters come back as one array: the return value first, then
        /// each out value in parameter order.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetSessionEndpoints", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetSessionEndpoints(System.Guid sessionID, out System.DateTime sessionStart, out System.DateTime sessionEnd)
        {
            // Only sessionID is sent; the out parameters are not part of the request.
            object[] results = this.Invoke("GetSessionEndpoints", new object[] { sessionID });
            // Element 1 is the first out parameter, the session start.
            sessionStart = ((System.DateTime)(results[1]));
            // Element 2 is the second out parameter, the session end.
            sessionEnd = ((System.DateTime)(results[2]));
            // Element 0 holds the bool return value.
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Retries a call that failed on the network (no answer, timeout, connection lost) three times, waiting 1,
        /// 2 and 4 seconds; a fault the service answered with is not retried. The context names the operation
        /// for the log (CreateGenericApiContext).
        /// </summary>
        public Policy GetGenericApiRetryPolicy(TimeSpan requestTimeout)
        {
            // Sets this instance's Timeout as a side effect, so the value also applies to calls
            // made without the policy until it is changed again.
            this.RequestTimeout = requestTimeout;

            // Only a WebException whose status isn't ProtocolError is retried, such as a
            // connection failure, timeout or name lookup failure. HTTP error statuses, a
            // SoapException from a service fault and any other exception type are rethrown at
            // once. The wait before retry n is 2 to the power n-1 seconds, so 1, 2 and 4 seconds.
            // That allows at most four tries and seven seconds of waiting; with a 30-second
            // timeout, up to 127 seconds can pass before the last WebException escapes. The waits
            // block the calling thread.
            return Policy
                .Handle<WebException>(e => e.Status != WebExceptionStatus.ProtocolError)
                .WaitAndRetry(
                    3,
                    retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt - 1)),
                    (exception, waitDuration, retryCount, context) =>
                        Logger.Warning("Retrying {0} ({1}) in {2}: {3}", context.OperationKey, retryCount, waitDuration, exception.Message));
        }

        /// <summary>
        /// Builds a fresh Polly Context whose OperationKey is operationName. The policy's log line
        /// prints that key, so callers should pass this context to Execute, or the key prints
        /// empty.
        /// </summary>
        public static Context CreateGenericApiContext(string operationName)
        {
            return new Context(operationName);
        }
    }

    /// <summary>
    /// Signature of the handlers for LoginWithPasswordCompleted.
    /// </summary>
    public delegate void LoginWithPasswordCompletedEventHandler(object sender, LoginWithPasswordCompletedEventArgs e);

    public partial class LoginWithPasswordCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        /// <summary>
        /// The result array from the protocol; it may hold no value when the call failed or was
        /// cancelled.
        /// </summary>
        private object[] results;

        /// <summary>
        /// Internal, so only code in this assembly, such as the client's completion handler,
        /// creates these arguments.
        /// </summary>
        internal LoginWithPasswordCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// The login result of a call that completed without error.
        /// </summary>
        public LoginResult Result
        {
            get
            {
                // Throws InvalidOperationException if the call was cancelled, or
                // TargetInvocationException wrapping Error if it failed, so the cast below only
                // runs for a completed call.
                this.RaiseExceptionIfNecessary();
                // Element 0 holds the LoginResult the reply carried.
                return ((LoginResult)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Handler signature for LoginWithCookieCompleted.
    /// </summary>
    public delegate void LoginWithCookieCompletedEventHandler(object sender, LoginWithCookieCompletedEventArgs e);

    public partial class LoginWithCookieCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        /// <summary>
        /// The same array as the protocol's InvokeCompletedEventArgs.Results.
        /// </summary>
        private object[] results;

        internal LoginWithCookieCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public LoginResult Result
        {
            get
            {
                // Cancellation and errors throw here before the array is touched.
                this.RaiseExceptionIfNecessary();
                return ((LoginResult)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Handler signature for LoginWithOAuthCompleted.
    /// </summary>
    public delegate void LoginWithOAuthCompletedEventHandler(object sender, LoginWithOAuthCompletedEventArgs e);

    public partial class LoginWithOAuthCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal LoginWithOAuthCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public LoginResult Result
        {
            get
            {
                // Rethrows a failure, wrapped in TargetInvocationException, before reading the
                // result.
                this.RaiseExceptionIfNecessary();
                return ((LoginResult)(this.results[0]));
            }
        }
    }

    public partial class BasicLoginWithOAuthCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        /// <summary>
        /// Result array for BasicLoginWithOAuth, read only through Result.
        /// </summary>
        private object[] results;

        internal BasicLoginWithOAuthCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public LoginResult Result
        {
            get
            {
                // Guards the read below against failed or cancelled calls.
                this.RaiseExceptionIfNecessary();
                return ((LoginResult)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Logout has no result, so its handlers take the base AsyncCompletedEventArgs.
    /// </summary>
    public delegate void LogoutCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    /// <summary>
    /// Handler signature for GetAllProvidersCompleted.
    /// </summary>
    public delegate void GetAllProvidersCompletedEventHandler(object sender, GetAllProvidersCompletedEventArgs e);

    public partial class GetAllProvidersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetAllProvidersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public CourseCastMembershipProvider[] Result
        {
            get
            {
                // Throws for a failed or cancelled call before any cast.
                this.RaiseExceptionIfNecessary();
                // Returns the provider array, which may be null or empty, as described at
                // GetAllProviders.
                return ((CourseCastMembershipProvider[])(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Handler signature for GetBrowserWebCompatibilityCompleted.
    /// </summary>
    public delegate void GetBrowserWebCompatibilityCompletedEventHandler(object sender, GetBrowserWebCompatibilityCompletedEventArgs e);

    public partial class GetBrowserWebCompatibilityCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetBrowserWebCompatibilityCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public int Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Unboxes the int; reading Result after a failure throws before this line.
                return ((int)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Handler signature for GetSessionsCompleted.
    /// </summary>
    public delegate void GetSessionsCompletedEventHandler(object sender, GetSessionsCompletedEventArgs e);

    public partial class GetSessionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetSessionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SimpleSession[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // The sessions, in the order the service sent them.
                return ((SimpleSession[])(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Handler signature for GetSessionGroupsCompleted.
    /// </summary>
    public delegate void GetSessionGroupsCompletedEventHandler(object sender, GetSessionGroupsCompletedEventArgs e);

    public partial class GetSessionGroupsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetSessionGroupsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SimpleSessionGroup[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // The groups array from element 0.
                return ((SimpleSessionGroup[])(this.results[0]));
            }
        }
    }

    public partial class AddSessionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        /// <summary>
        /// Holds AddSession's reply until Result is read.
        /// </summary>
        private object[] results;

        internal AddSessionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SimpleSession Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // The created session returned by the service.
                return ((SimpleSession)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Handler signature for DeleteSessionCompleted.
    /// </summary>
    public delegate void DeleteSessionCompletedEventHandler(object sender, DeleteSessionCompletedEventArgs e);

    public partial class DeleteSessionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal DeleteSessionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public bool Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Unboxes the service's bool.
                return ((bool)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// DeleteSessionIfEmpty returns nothing, so its handlers take the base arguments.
    /// </summary>
    public delegate void DeleteSessionIfEmptyCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    /// <summary>
    /// Likewise for DeleteStreams, which has no result either.
    /// </summary>
    public delegate void DeleteStreamsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    public partial class ConfirmFolderExistsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        /// <summary>
        /// Result array for ConfirmFolderExists.
        /// </summary>
        private object[] results;

        internal ConfirmFolderExistsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public bool Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Unboxes the bool from ConfirmFolderExists.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class CreateBroadcastExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        /// <summary>
        /// Result array for CreateBroadcastEx.
        /// </summary>
        private object[] results;

        internal CreateBroadcastExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public BroadcastChannel Result
        {
            get
            {
                // Guards against reading the results of a failed or cancelled
                // CreateBroadcastExAsync call.
                this.RaiseExceptionIfNecessary();
                // The BroadcastChannel from element 0.
                return ((BroadcastChannel)(this.results[0]));
            }
        }
    }
}
