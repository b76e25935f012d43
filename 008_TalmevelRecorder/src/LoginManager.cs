/*
 * Manages the recorder's sign-in to a server and keeps the login state that the UI binds to.
 * EnsureClients builds one web service client per server, and every login goes through it:
 * password, saved cookie or OAuth. Each login then completes through LoginCompleted and OnLogin on
 * the UI thread, which apply the result. A successful login sets the runtime config, folders and
 * upload setup, and writes settings. The instance also hosts itself on a local named pipe so OAuth
 * login info can be passed in. It issues cookie-authenticated JSON GET requests and installs a
 * process-wide certificate callback that can ask the user to trust a server. Pending OAuth fields
 * and static certificate-acceptance flags are the state shared across these paths.
 */
using System;
using Talmevel.Recorder.Properties;
using Talmevel.Shared;
using System.Net;
using System.Web.Services.Protocols;
using System.Windows;
using System.ComponentModel;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography.X509Certificates;
using Talmevel.Common;
using Talmevel.Shared.Helpers;
using Talmevel.Shared.Locations;
using Talmevel.Server.Services;
using System.Collections.Specialized;
using System.Web;
using Talmevel.Shared.DescriptiveEnum;
using System.Threading;
using System.Net.Security;
using System.ServiceModel;
using Talmevel.Common.Helpers;
using System.Collections.Generic;
using Talmevel.Data.Public;
using System.Linq;
using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using System.IO;
using System.Diagnostics;
using System.Collections.Concurrent;
using Talmevel.RecorderShared.Notifications;
using System.Web.Script.Serialization;
using ServerPreset = Talmevel.Server.Services.ServerPreset;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;

namespace Talmevel.Recorder
{
    /// <summary>
    /// WCF requires a single instance context when a ready-made service object is passed to the
    /// ServiceHost constructor, as the constructor below does with this instance.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class LoginManager : SafeDisposable, INotifyPropertyChanged, IOAuthLoginHandler
    {
        /// <summary>
        /// Names passed to FirePropertyChanged so bound listeners can tell which property changed.
        /// </summary>
        public static readonly string LoginStatusPropertyName = "LoginStatus";
        public static readonly string LoginStatusDescriptionPropertyName = "LoginStatusDescription";
        public static readonly string LoginMessagePropertyName = "LoginMessage";
        public static readonly string CanCreateSessionGroupsPropertyName = "CanCreateSessionGroups";
        public static readonly string BroadcastEnabledPropertyName = "BroadcastEnabled";
        public static readonly string UploadApiMinVersionPropertyName = "UploadApiMinversion";
        /// <summary>
        /// Full named-pipe address of the endpoint opened in the constructor. It is formed as the
        /// base address, a slash, and the endpoint name.
        /// </summary>
        public static readonly string OAuthLoginServiceAddress = string.Format("{0}/{1}", c_oauthLoginServiceBaseAddress, c_oauthLoginServiceName);

        /// <summary>
        /// LoginWithOAuthExternal treats this user name the same as having no user and runs a full
        /// OAuth login.
        /// </summary>
        public const string OfflineUsername = "offline";

        /// <summary>
        /// Last server passed to EnsureClients; OnLogin hands it to the upload manager.
        /// </summary>
        private string m_server;
        /// <summary>
        /// When set, OnLogin treats the login as licensed even if the machine license is not
        /// reported as available.
        /// </summary>
        private bool m_inUnitTest = false;
        private UploadManager m_uploadManager;

        /// <summary>
        /// Sets up the static certificate state and installs the validation callback for the whole
        /// process, so HttpWebRequest connections made anywhere in the process go through
        /// RemoteCertificateValidationCallback. The shared lock keeps this assignment from
        /// interleaving with other code that sets the same callback.
        /// </summary>
        static LoginManager()
        {
            // Starts as false, not null; EnsureClients resets it to null before a client is used.
            s_userAcceptedServer = false;
            s_waitingOnUserPrompt = false;
            s_jsonSerializers = new ConcurrentDictionary<Type, DataContractJsonSerializer>();
            s_acceptedCertificateHashes = new ConcurrentDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

            lock (Common.ServerCertificateValidationCallbackLock)
            {
                ServicePointManager.ServerCertificateValidationCallback = RemoteCertificateValidationCallback;
            } // lock
        } // static LoginManager()

        public event ContentEventHandler<RecordingInfo> RecordingInfoSet;
        public event ContentEventHandler<Tuple<bool, RecordingInfo>> IsBroadcastSet;
        public event EventHandler UserUpdated;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Changing the status raises its own change event and then updates LoginStatusDescription,
        /// whose setter maps the enum's primary description to localized text.
        /// </summary>
        public LoginStatus LoginStatus
        {
            get
            {
                return m_loginStatus;
            }
            set
            {
                if (value != m_loginStatus)
                {
                    m_loginStatus = value;
                    FirePropertyChanged(LoginStatusPropertyName);
                    LoginStatusDescription = DescriptiveEnum.GetPrimaryDescription(value);
                }
            }
        }

        public string LoginStatusDescription
        {
            get
            {
                return m_loginStatusDescription;
            }
            set
            {
                // Maps the English primary description of each known status to its localized
                // resource text; any other value is kept as given. A null value fails at ToString.
                string newValue = value;
                if (value.ToString().CompareTo(DescriptiveEnum.GetPrimaryDescription(LoginStatus.NotLoggedIn)) == 0)
                {
                    newValue = Resources.LoginManager_Notloggedin;
                }
                else if (value.ToString().CompareTo(DescriptiveEnum.GetPrimaryDescription(LoginStatus.LoggingIn)) == 0)
                {
                    newValue = Resources.LoginManager_Loggingin;
                }
                else if (value.ToString().CompareTo(DescriptiveEnum.GetPrimaryDescription(LoginStatus.UnableToConnect)) == 0)
                {
                    newValue = Resources.Unabletoconnect;
                }
                else if (value.ToString().CompareTo(DescriptiveEnum.GetPrimaryDescription(LoginStatus.UnableToLogin)) == 0)
                {
                    newValue = Resources.Unabletologin;
                }
                else if (value.ToString().CompareTo(DescriptiveEnum.GetPrimaryDescription(LoginStatus.LoggedIn)) == 0)
                {
                    newValue = Resources.LoginManager_Loggedin;
                }

                // Change notification is based on the localized text, so setting an equivalent
                // value raises nothing.
                if (newValue != m_loginStatusDescription)
                {
                    m_loginStatusDescription = newValue;
                    FirePropertyChanged(LoginStatusDescriptionPropertyName);
                }
            }
        }

        /// <summary>
        /// User-facing text about the last login outcome. SetException appends a network hint to
        /// exception text, and OnLogin sets resource messages.
        /// </summary>
        public string LoginMessage
        {
            get
            {
                return m_loginMessage;
            }
            set
            {
                if (value != m_loginMessage)
                {
                    m_loginMessage = value;
                    FirePropertyChanged(LoginMessagePropertyName);
                }
            }
        }

        public bool CanCreateSessionGroups
        {
            get
            {
                return m_canCreateSessionGroups;
            }
            set
            {
                if (value != m_canCreateSessionGroups)
                {
                    m_canCreateSessionGroups = value;
                    FirePropertyChanged(CanCreateSessionGroupsPropertyName);
                }
            }
        }

        public bool BroadcastEnabled
        {
            get
            {
                return m_broadcastEnabled;
            }
            set
            {
                if (value != m_broadcastEnabled)
                {
                    m_broadcastEnabled = value;
                    FirePropertyChanged(BroadcastEnabledPropertyName);
                }
            }
        }

        /// <summary>
        /// Set from the server's segment seconds in OnLogin, including the failed-login path that
        /// Logout drives, where it becomes the result's default value.
        /// </summary>
        public TimeSpan HLSBroadcastSegmentDuration { get; private set; }

        public string UploadApiMinVersion
        {
            get
            {
                return m_uploadApiMinVersion;
            }
            set
            {
                if(value != m_uploadApiMinVersion)
                {
                    m_uploadApiMinVersion = value;
                    FirePropertyChanged(UploadApiMinVersionPropertyName);
                }
            }
        }

        public bool UserIsRecorderAdmin
        {
            get
            {
                return m_userIsRecorderAdmin;
            }
            set
            {
                if (value != m_userIsRecorderAdmin)
                {
                    m_userIsRecorderAdmin = value;
                    FirePropertyChanged("UserIsRecorderAdmin");
                }
            }
        }

        /// <summary>
        /// Replaced by EnsureClients whenever the target server changes. Its CookieContainer holds
        /// the login cookie that the auth client, web requests and upload clients read.
        /// </summary>
        public RecorderService.Recorder CourseCastClient {get; set;}
        public RecorderService.RuntimeConfig RuntimeConfig { get; protected set; }
        /// <summary>
        /// Server time minus local UTC seconds, set on a successful login and reset to zero on any
        /// login error. For example, server 1000.5 and local 998.0 give 2.5.
        /// </summary>
        public double TimeOffset { get; set;}
        public Guid UserID { get; protected set; }
        public ServerPreset ServerPreset { get; protected set; }
        public Guid DefaultFolderId { get; protected set; }
        public string DefaultFolderName { get; protected set; }
        public Guid SandboxFolderId { get; protected set; }
        public string SandboxFolderName { get; protected set; }
        public double StoredQuotaMax { get; protected set; }

        private bool m_canCreateSessionGroups = true;
        private bool m_broadcastEnabled = true;
        private string m_uploadApiMinVersion = "";

        /// <summary>
        /// Pending OAuth login URL with its decoded query. While it is set, LoginAsync(callback)
        /// takes the OAuth path, and OAuthLoginAsync clears it before using it.
        /// </summary>
        private string m_oauthInfo = null;
        private string m_oauthServer = null;
        /// <summary>
        /// Session and folder named by an OAuth "record" action. GetSessionAndFolderInfo consumes
        /// them and resets them to empty.
        /// </summary>
        private Guid m_oauthSessionId = Guid.Empty;
        private Guid m_oauthFolderId = Guid.Empty;

        private ServiceHost m_loginHost;

        /// <summary>
        /// Opens the named-pipe host with this instance as the service object, so the object must
        /// exist before the host starts taking calls. A null upload manager is rejected before any
        /// state is touched.
        /// </summary>
        public LoginManager(UploadManager uploadManager)
        {
            if (uploadManager == null)
            {
                throw new ArgumentNullException("uploadManager");
            }

            m_uploadManager = uploadManager;
            LoginStatus = LoginStatus.NotLoggedIn;
            TimeOffset = 0;

            m_loginHost = new ServiceHost(this, new Uri(c_oauthLoginServiceBaseAddress));
            m_loginHost.AddServiceEndpoint(typeof(IOAuthLoginHandler), new NetNamedPipeBinding(), c_oauthLoginServiceName);
            m_loginHost.Open();
        }

        /// <summary>
        /// With the default proxy setting off, requests use an empty proxy and connect directly;
        /// otherwise they use the system default proxy.
        /// </summary>
        public static IWebProxy GetProxy()
        {
            if (!Settings.Default.EnableDefaultProxy)
            {
                return GlobalProxySelection.GetEmptyWebProxy();
            }

            return WebRequest.DefaultWebProxy;
        }

        /// <summary>
        /// Returns true only for a success status whose body deserialized, or for 204 No Content,
        /// which yields default(TType). hasMorePages starts true and stays true on every failure
        /// path, so callers must check the return value before trusting it. totalCount is read only
        /// when paging asks for it.
        /// </summary>
        public bool MakeGetRequest<TType>(string path, PagingParameters paging, object filter, out TType result, out bool hasMorePages, out int totalCount)
        {
            bool success = false;
            hasMorePages = true;
            totalCount = 0;
            result = default(TType);

            HttpWebResponse response = null;
            // Always targets the server in system settings, not the one last passed to
            // EnsureClients.
            string server = SystemSettings.Default.Server;
            try
            {
                HttpWebRequest request = CreateWebRequest(server, path, paging, filter);
                try
                {
                    // GetResponse throws a WebException for error statuses. The catch recovers the
                    // attached response so its status can be logged and checked below, and the
                    // finally block closes it.
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (Exception ex)
                {
                    HttpStatusCode? status = null;
                    WebException we = ex as WebException;
                    if ((we != null) && (we.Response != null))
                    {
                        response = we.Response as HttpWebResponse;
                        if (response != null)
                        {
                            status = response.StatusCode;
                        }
                    }
                    Logger.LogSafe(EventDefinition.Recorder_LoginManager_MakeGetRequest_RequestException, server, path, status, ex);
                }
                if (response != null)
                {
                    if (WebHelpers.IsSuccessStatusCode(response.StatusCode))
                    {
                        try
                        {
                            if (response.StatusCode == HttpStatusCode.NoContent)
                            {
                                result = default(TType);
                            }
                            else
                            {
                                // One serializer is cached per result type. Concurrent callers may
                                // each build one, and the dictionary keeps whichever is written
                                // last.
                                DataContractJsonSerializer dcjs;
                                if (!s_jsonSerializers.TryGetValue(typeof(TType), out dcjs))
                                {
                                    dcjs = new DataContractJsonSerializer(typeof(TType));
                                    s_jsonSerializers[typeof(TType)] = dcjs;
                                }
                                result = (TType)dcjs.ReadObject(response.GetResponseStream());
                            }
                            success = true;
                        }
                        catch (Exception ex)
                        {
                            Logger.LogSafe(EventDefinition.Recorder_LoginManager_MakeGetRequest_SerializationException, server, path, ex);
                        }

                        // A missing or non-numeric Total-Count header is logged, and totalCount is
                        // left at 0 because int.TryParse writes 0 on failure.
                        if ((paging != null) && paging.ComputeTotalCount)
                        {
                            string totalCountStr = response.Headers["Total-Count"];
                            if (string.IsNullOrEmpty(totalCountStr) || !int.TryParse(totalCountStr, out totalCount))
                            {
                                Logger.LogSafe(EventDefinition.Recorder_LoginManager_MakeGetRequest_TotalCountError, server, path, totalCountStr);
                            }
                        }

                        // A missing Has-More-Pages header means no more pages. An unparsable value
                        // is logged and reads as false, since bool.TryParse writes false on
                        // failure; for example, "True" gives true. These headers are read even
                        // when deserialization failed.
                        string hasMorePagesStr = response.Headers["Has-More-Pages"];
                        if (string.IsNullOrEmpty(hasMorePagesStr))
                        {
                            hasMorePages = false;
                        }
                        else if (!bool.TryParse(hasMorePagesStr, out hasMorePages))
                        {
                            Logger.LogSafe(EventDefinition.Recorder_LoginManager_MakeGetRequest_HasMorePagesError, server, path, hasMorePagesStr);
                        }
                    }
                    else
                    {
                        Logger.LogSafe(EventDefinition.Recorder_LoginManager_MakeGetRequest_RequestError, server, path, response.StatusCode);
                    }
                }
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }

            return success;
        }

        private HttpWebRequest CreateWebRequest(string server, string path, PagingParameters paging, object filter)
        {
            NameValueCollection queryParams = (paging != null) ? paging.ToNameValueCollection() : new NameValueCollection();
            if (filter != null)
            {
                queryParams.Add(filter.ToNameValueCollection());
            }

            UriBuilder uriBuilder = new UriBuilder(Uri.UriSchemeHttps, server) { Path = path };
            uriBuilder.SetQueryParameters(queryParams);

            HttpWebRequest request = WebRequest.Create(uriBuilder.Uri.AbsoluteUri) as HttpWebRequest;

            // don't need to wait
            Cookie cookie = GetLoginCookie();
            // The request carries the current login cookie in a fresh container only when the
            // service client holds one; otherwise it goes out unauthenticated.
            if (cookie != null)
            {
                request.CookieContainer = new CookieContainer();
                request.CookieContainer.Add(cookie);
            }

            return request;
        }

        public AuthService.Auth GetAuthClient(string server)
        {
            // EnsureClients runs first so the client and its cookie container exist. Sharing that
            // container makes the auth client send the same login cookie.
            EnsureClients(server);

            return new AuthService.Auth
                {
                    Url = ServiceLocations.GetAuthPublicAPILocationFromHostName(server, true),
                    CookieContainer = CourseCastClient.CookieContainer
                };
        }

        /// <summary>
        /// Acts only while the main window is in recording setup. When no usable login exists, it
        /// stores the info and runs a full login. When already logged in as the same user on the
        /// same server, it only retargets the recording to the session or folder in the info. A
        /// different user or server is ignored.
        /// </summary>
        public void LoginWithOAuthExternal(string loginInfo)
        {
            //send the info
            //if we are already logged in just try to record
            //otherwise run through everything again

            CreateRecordingState currentState = CreateRecordingState.RecordingSetup;
            // The main window's state is read on the UI thread because the window belongs to it.
            // The check below relies on the value having been read by then.
            Common.PerformOnUIThread(delegate (object arg)
            {
                currentState = ((MainWindow)(App.Instance.MainWindow)).RecordingState;
                return null;
            }, null);
            if (currentState != CreateRecordingState.RecordingSetup)
            {
                return;
            }

            if (LoginStatus == LoginStatus.NotLoggedIn || LoginStatus.UnableToLogin == LoginStatus || string.IsNullOrEmpty(Settings.Default.UserName) || Settings.Default.UserName == OfflineUsername)
            {
                SetOAuthInfo(loginInfo);
                LoginAsync(OnExternalOAuthLoginFinished);
                return;
            }

            HttpRequest request;
            string decodedQuery;
            NameValueCollection queryParams = GetDecodedOAuthData(loginInfo, out request, out decodedQuery);

            // The request host is turned into a full recorder service URL so it can be compared
            // with the client's Url. Both this comparison and the user comparison ignore case.
            string serverFromRequest = ServiceLocations.GetRecorderServiceLocationFromHostName(GetServerFromRequest(request));

            string userFromOAuthInfo = GetUsernameFromOAuthData(queryParams);
            bool isSameServer = string.Equals(serverFromRequest, CourseCastClient.Url, StringComparison.InvariantCultureIgnoreCase);
            bool isSameUser = string.Equals(userFromOAuthInfo, Settings.Default.UserName, StringComparison.InvariantCultureIgnoreCase);

            Guid oauthFolderGuid = GetFolderFromOAuthData(queryParams);
            Guid oauthSessionGuid = GetSessionFromOAuthData(queryParams);

            if (isSameServer && isSameUser)
            {
                // Info that names neither a session nor a folder does nothing here, and no
                // completion is reported.
                if (oauthFolderGuid != Guid.Empty || oauthSessionGuid != Guid.Empty)
                {
                    m_oauthSessionId = oauthSessionGuid;
                    m_oauthFolderId = oauthFolderGuid;

                    // The lookup runs on the thread pool, and the finish handler is called at once
                    // without waiting for it.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(GetSessionAndFolderInfo));

                    OnExternalOAuthLoginFinished(true);
                }
            }
        }

        public string AuthBounceUrl(string targetUrl)
        {
            // Asks the auth service for a URL that signs in with the current login cookie and then
            // goes to targetUrl. The auth client is disposed afterwards.
            using (AuthService.Auth auth = GetAuthClient(SystemSettings.Default.Server))
            {
                return auth.GetAuthenticatedUrl(null, targetUrl);
            }
        }

        /// <summary>
        /// Every exception maps to UnableToConnect, with the exception text followed by a
        /// network-check hint.
        /// </summary>
        public void SetException(Exception e)
        {
            Logger.LogSafe(EventDefinition.Recorder_LogInAttemptException, e);
            this.LoginStatus = LoginStatus.UnableToConnect;
            LoginMessage = e.Message + Resources.Login_CheckNetworkConnection;
        }

        /// <summary>
        /// Session and folder ids are taken even when no user name can be formed. The user name,
        /// server and rebuilt login URL are set only when both keys are present. The URL is rebuilt
        /// as path plus decoded query, so the server receives the plain query. Parse errors are
        /// only logged, leaving earlier values in place.
        /// </summary>
        public void SetOAuthInfo(string oauthInfo)
        {
            try
            {
                HttpRequest request;
                string decodedQuery;
                NameValueCollection queryParams = GetDecodedOAuthData(oauthInfo, out request, out decodedQuery);

                m_oauthSessionId = GetSessionFromOAuthData(queryParams);
                m_oauthFolderId = GetFolderFromOAuthData(queryParams);

                string loginName = GetUsernameFromOAuthData(queryParams);
                if (!string.IsNullOrEmpty(loginName))
                {
                    Settings.Default.UserName = loginName;
                    m_oauthServer = GetServerFromRequest(request);
                    m_oauthInfo = string.Format("{0}?{1}", request.Url.AbsoluteUri, decodedQuery);
                }
            }
            catch (Exception e)
            {
                Logger.LogSafe(EventDefinition.Recorder_ParsingLogInInfoFailed, e);
            }
        }

        /// <summary>
        /// Checks in order: already logged in reports true at once; a login in progress returns
        /// without calling back; pending OAuth info is used next; then a saved cookie. With none of
        /// these, nothing starts and the callback is never called.
        /// </summary>
        public void LoginAsync(LoginComplete callback)
        {
            if (LoginStatus.LoggedIn == LoginStatus)
            {
                if (callback != null)
                {
                    callback(true);
                }
                return;
            }

            if (LoginStatus.LoggingIn == LoginStatus)
            {
                // Let earlier login calls handle the callback.
                return;
            }

            if(!string.IsNullOrEmpty(m_oauthInfo))
            {
                OAuthLoginAsync(callback);
                return;
            }

            LoginCookie cookie = Settings.Default.LoginCookie;
            Cookie loginCookie = cookie == null ? null : cookie.GetCookie();

            if(loginCookie != null)
            {
                CookieLoginAsync(callback, Settings.Default.UserName, SystemSettings.Default.Server, loginCookie);
            }
        }

        /// <summary>
        /// Returns true without calling back when already logged in. It returns false when the
        /// client cannot be built, in which case SetException has already set the status.
        /// </summary>
        public bool LoginAsync(LoginComplete callback, string server, string user, string pass)
        {
            if (LoginStatus != LoginStatus.LoggedIn)
            {
                if (!EnsureClients(server))
                {
                    return false;
                }
                LoginStatus = LoginStatus.LoggingIn;

                try
                {
                    // The callback travels as the async user state and is read back in
                    // LoginCompleted.
                    CourseCastClient.LoginWithPasswordAsync(user, pass, Constants.ClientAppsVersion, Common.GetMachineInfo(), callback);
                }

                catch (Exception e)
                {
                    // We shouldn't even really hit here.
                    OnLogin(null, e);
                    return false;
                }
            }

            return true;
        }

        public void Logout()
        {
            // Captured before the settings are cleared, so the server-side logout below still
            // knows whether a user was signed in.
            Guid loginUserGuid = Settings.Default.UserID;

            // Clear saved login data
            Settings.Default.UserID = Guid.Empty;
            Settings.Default.UserName = String.Empty;
            Settings.Default.LoginCookie = null;
            Settings.Default.Save();
            m_oauthInfo = null;

            m_oauthFolderId = Guid.Empty;
            m_oauthSessionId = Guid.Empty;
            DefaultFolderId = Guid.Empty;
            DefaultFolderName = null;

            // Invalidate the login
            RecorderService.LoginResult result = new RecorderService.LoginResult
            {
                LoginSuccess = false,
                RecorderIsSupported = true
            };
            OnLogin(result, null);
            LoginMessage = String.Empty;

            // Server-side logout is requested only when a user id had been saved.
            if (loginUserGuid != Guid.Empty)
            {
                try
                {
                    CourseCastClient.LogoutAsync();
                }
                catch (Exception ex)
                {
                    Logger.Log(EventDefinition.Recorder_LoginManager_Logout_Exception, ex);
                }
            }
        }

        /// <summary>
        /// Disposal closes the named-pipe host and drops it so a second cleanup does nothing.
        /// </summary>
        protected override void CleanupDisposableObjects()
        {
            if (m_loginHost != null)
            {
                m_loginHost.Close();
                m_loginHost = null;
            }
        }

        protected override void CleanupUnmanagedResources()
        {
            // nothing
        }

        /// <summary>
        /// oauthInfo must be an absolute URL whose query string is Base64 of the real query. The
        /// returned pair holds the decoded parameters, and the request carries only the URL's path,
        /// without the query.
        /// </summary>
        private NameValueCollection GetDecodedOAuthData(string oauthInfo, out HttpRequest request, out string decodedQuery)
        {
            var requestUri = new Uri(oauthInfo);
            var requestPath = requestUri.GetLeftPart(UriPartial.Path);

            string base64EncodedQuery = StringHelpers.GetQueryString(oauthInfo);
            decodedQuery = StringHelpers.FromBase64String(base64EncodedQuery);

            NameValueCollection queryParams = HttpUtility.ParseQueryString(decodedQuery);
            request = new HttpRequest(null, requestPath, null);

            return queryParams;
        }

        private string GetUsernameFromOAuthData(NameValueCollection queryParams)
        {
            string result = null;
            //we are granted so we can try to get the user and server and move forward
            string appkey = queryParams["oauth_consumer_key"];
            string userkey = queryParams["userkey"];

            if (!string.IsNullOrEmpty(appkey) && !string.IsNullOrEmpty(userkey))
            {
                result = string.Equals(appkey, "talmevelinternal") ? userkey : string.Format("{0}\\{1}", appkey, userkey);
            }

            return result;
        }

        /// <summary>
        /// A folder is read only for the "record" action. An "f" value that is missing or not a
        /// GUID gives Guid.Empty.
        /// </summary>
        private Guid GetFolderFromOAuthData(NameValueCollection queryParams)
        {
            Guid result = Guid.Empty;

            if ("record" == queryParams["a"])
            {
                string oauthFolder = queryParams["f"];

                if (string.IsNullOrEmpty(oauthFolder) || !Guid.TryParse(oauthFolder, out result))
                {
                    result = Guid.Empty;
                }
            }

            return result;
        }

        /// <summary>
        /// Same rule as the folder, using the "s" value.
        /// </summary>
        private Guid GetSessionFromOAuthData(NameValueCollection queryParams)
        {
            Guid result = Guid.Empty;

            if ("record" == queryParams["a"])
            {
                string oauthSession = queryParams["s"];

                if (string.IsNullOrEmpty(oauthSession) || !Guid.TryParse(oauthSession, out result))
                {
                    result = Guid.Empty;
                }
            }

            return result;
        }

        private string GetServerFromRequest(HttpRequest request)
        {
            return request.Url.GetComponents(UriComponents.HostAndPort, UriFormat.SafeUnescaped);
        }

        /// <summary>
        /// Builds the client if needed and marks the login as in progress before sending the saved
        /// cookie.
        /// </summary>
        private bool CookieLoginAsync(LoginComplete callback, string username, string server, Cookie cookie)
        {
            if (!EnsureClients(server))
            {
                return false;
            }
            LoginStatus = LoginStatus.LoggingIn;

            // Assign it to the service
            if (cookie != null)
            {
                Uri currentUri = new Uri(CourseCastClient.Url);
                // The cookie is attached only when its domain matches the client host, ignoring
                // case; otherwise the cookie login is sent without it.
                if (String.Compare(cookie.Domain, currentUri.Host, true) == 0)
                {
                    CourseCastClient.CookieContainer.Add(currentUri, cookie);
                }
            }

            try
            {
                CourseCastClient.LoginWithCookieAsync(username, Constants.ClientAppsVersion, Common.GetMachineInfo(), callback);
            }
            catch (Exception e)
            {
                // We shouldn't even really hit here.
                OnLogin(null, e);
                return false;
            }

            return true;
        }

        private bool OAuthLoginAsync(LoginComplete callback)
        {
            // The pending info is cleared before anything can fail, so the same info is never
            // retried. The server is saved and cleared only after the client was built.
            string oauthInfo = m_oauthInfo;
            m_oauthInfo = null;
            if (!EnsureClients(m_oauthServer))
            {
                return false;
            }

            App.SaveServer(m_oauthServer);
            m_oauthServer = null;

            LoginStatus = LoginStatus.LoggingIn;
            try
            {
                CourseCastClient.LoginWithOAuthAsync(oauthInfo, Constants.ClientAppsVersion, Common.GetMachineInfo(), callback);
            }
            catch (Exception e)
            {
                // We shouldn't even really hit here.
                OnLogin(null, e);
                return false;
            }

            return true;
        }

        private void LoginWithPasswordCompleted(object sender, RecorderService.LoginWithPasswordCompletedEventArgs e)
        {
            // Result is left null when an error is set, because reading Result on errored
            // completion args throws.
            var result = (e.Error != null) ? null : e.Result;
            LoginCompleted(e, result);
        }

        private void LoginWithCookieCompleted(object sender, RecorderService.LoginWithCookieCompletedEventArgs e)
        {
            // A cookie login the server rejects drops the saved cookie and logs out unless a
            // recording is running. In that case LoginCompleted is skipped, so the caller's
            // callback is never called. Errors still pass on to LoginCompleted.
            var result = (e.Error != null) ? null : e.Result;

            // Temporary fix for cookie expiration part of PAN-54351
            if (result != null && !result.LoginSuccess)
            {
                Settings.Default.LoginCookie = null;

                if (((MainWindow)Application.Current.MainWindow).RecordingState != CreateRecordingState.Recording)
                {
                    Logout();
                }
            }
            else
            {
                LoginCompleted(e, result);
            }
        }

        private void LoginWithOAuthCompleted(object sender, RecorderService.LoginWithOAuthCompletedEventArgs e)
        {
            var result = (e.Error != null) ? null : e.Result;
            LoginCompleted(e, result);
        }

        /// <summary>
        /// A cancelled login does nothing, and no callback is called. Otherwise OnLogin and then
        /// the callback run on the UI thread. An error reports false; a result reports its
        /// LoginSuccess.
        /// </summary>
        private void LoginCompleted(AsyncCompletedEventArgs e, RecorderService.LoginResult result)
        {
            if (e.Cancelled)
            {
                return;
            }

            LoginComplete callback = e.UserState as LoginComplete;
            Common.PerformOnUIThread(delegate (object arg)
            {
                if (e.Error != null)
                {
                    OnLogin(result, e.Error);
                    if (callback != null)
                    {
                        callback(false);
                    }
                }
                else
                {
                    OnLogin(result, null);
                    if (callback != null)
                    {
                        callback(result.LoginSuccess);
                    }
                }

                return null;
            }, null);
        }

        /// <summary>
        /// A body with zero declared length gives null. An unknown length (-1) is still read to the
        /// end.
        /// </summary>
        private static string GetResponseBody(WebResponse response)
        {
            if (response == null)
            {
                return null;
            }
            if (response.ContentLength == 0)
            {
                return null;
            }
            using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
            {
                return streamReader.ReadToEnd();
            }
        }

        /// <summary>
        /// A null body gives null; otherwise the JSON is deserialized with JavaScriptSerializer.
        /// </summary>
        private static T ParseResponseBody<T>(string responseBody) where T : class, new()
        {
            if (responseBody == null)
            {
                return null;
            }
            return new JavaScriptSerializer().Deserialize<T>(responseBody);
        }

        /// <summary>
        /// A null exception requires a non-null result. The result is applied: version check, then
        /// success with license, then the failure flags in order. Any exception thrown while
        /// applying it falls through to the error path at the end, which resets the time offset and
        /// reports the error.
        /// </summary>
        private void OnLogin(RecorderService.LoginResult result, Exception e)
        {
            if (e == null)
            {
                HLSBroadcastSegmentDuration = TimeSpan.FromSeconds(result.HLSBroadcastSegmentDurationSeconds);

                try
                {
                    // When the server says this version is unsupported, choosing download opens
                    // the download URL and ends the process with code -1. Cancel continues with
                    // the login result.
                    if (!result.RecorderIsSupported)
                    {
                        int selectedCommand = CommandDialog.Show(
                            Resources.LoginManager_RecorderVersion,
                            Resources.LoginManager_RecorderUpdate,
                            new Dictionary<string, int>
                            {
                                { Resources.LoginManager_DownLoad, 1 },
                                { Resources.LoginManager_Cancel, 0 }
                            },
                            CommandDialog.CommandDialogImage.Information);

                        if (selectedCommand == 1)
                        {
                            Process.Start(result.RecorderDownloadUrl);
                            App.Instance.MainWindow.Close();
                            Environment.Exit(-1);
                        }
                    }

                    if (result.LoginSuccess)
                    {
                        // A successful login still counts only when the machine license is
                        // available, or in unit tests; any other license status is reported as a
                        // failure below.
                        if (result.LicenseStatus == RecorderService.MachineLicenseStatus.Available || m_inUnitTest)
                        {
                            // PAN-6261: Need to set TimeOffset before we set LoginStatus to LoggedIn
                            TimeOffset = result.RuntimeConfig.ServerTime - TimeHelpers.GetUtcSeconds();
                            this.LoginStatus = LoginStatus.LoggedIn;

                            // Clear any residual login messages.
                            LoginMessage = "";

                            RuntimeConfig = result.RuntimeConfig;

                            CanCreateSessionGroups = RuntimeConfig.CanCreateSessionGroups;
                            BroadcastEnabled = result.BroadcastEnabled;
                            // Taken from the upload manager, not from the login result.
                            UploadApiMinVersion = m_uploadManager.UploadApiMinVersion;

                            UserIsRecorderAdmin = result.UserIsRecorderAdmin;

                            Properties.Common.Default.UseDesktopDuplicationIfAvailable = result.DesktopDuplicationAllowed;
                            Properties.Common.Default.Save();

                            StoredQuotaMax = result.StoredQuotaMax;

                            // The user id, preset and folders come from the XML payload in the
                            // result.
                            ExtendedLoginData loginData = TalmevelSerializer.Deserialize<ExtendedLoginData>(result.DataXML, false);

                            // The previously saved user id is kept so UserUpdated fires only when
                            // a different user signs in.
                            Guid persistedUserId = Settings.Default.UserID;

                            UserID = loginData.UserID;
                            ServerPreset = loginData.ServerPreset;
                            DefaultFolderId = loginData.DefaultFolderId;
                            DefaultFolderName = loginData.DefaultFolderName;
                            SandboxFolderId = loginData.SandboxFolderId;
                            SandboxFolderName = loginData.SandboxFolderName;

                            Guid serverFolderId = this.ServerPreset != null ? this.ServerPreset.SessionGroupID : Guid.Empty;
                            if (Settings.Default.ServerPresetFolders == null)
                            {
                                Settings.Default.ServerPresetFolders = new ServerFolderMapping();
                            }

                            // Only set the server folder if there is a server preset.
                            // PAN-7546: Need to restore a possible sticky folder from the preset before we clear it
                            Guid previousServerFolderId = Settings.Default.ServerPresetFolders.GetServerFolderId(UserID);
                            Settings.Default.ServerPresetFolders.SetServerFolderId(UserID, serverFolderId);
                            if (serverFolderId != Guid.Empty)
                            {
                                // PAN-7451: Don't overwrite the current default folder unless the server preset folder has changed
                                if (previousServerFolderId != serverFolderId)
                                {
                                    DefaultFolderId = serverFolderId;
                                    DefaultFolderName = this.ServerPreset.SessionGroupLabel;
                                }

                                // Clear the server preset folder info to make sure the preset doesn't get saved and cause folder stickiness
                                this.ServerPreset.ClearFolderInfo();
                            }

                            Settings.Default.UserID = UserID;

                            RecorderPresetMapping rpm = null;

                            // Either create a new RecorderPresetMapping or use the last recording info
                            if (Settings.Default.LastRecordingInfo != null)
                            {
                                rpm = Settings.Default.LastRecordingInfo;

                                // Check if the server preset has changed
                                ServerPreset savedServerPreset = rpm.GetServerPreset(UserID);
                                if (savedServerPreset != null)
                                {
                                    // Clear the folder info from the local server preset copy before checking for a change
                                    savedServerPreset.ClearFolderInfo();
                                }

                                if (!ServerPreset.Equals(savedServerPreset, ServerPreset))
                                {
                                    // Everything other than the folder must be the same. Destroy the recorder preset,
                                    // since that must be fabricated from the server preset.
                                    rpm.SetRecorderPreset(UserID, null);

                                    // Log that this case occurred
                                    Logger.LogSafe(EventDefinition.Recorder_LastRecordingInfoCleared, "Last recording info partially cleared due to a new server preset being received");
                                }
                            }
                            else
                            {
                                rpm = new RecorderPresetMapping();
                            }

                            // The client's current cookie is saved for the next start's cookie
                            // login. No cookie clears the saved one.
                            Cookie loginCookie = GetLoginCookie();
                            LoginCookie lc = loginCookie != null ? new LoginCookie(loginCookie) : null;
                            rpm.SetServerPreset(UserID, ServerPreset);
                            Settings.Default.LastRecordingInfo = rpm;
                            Settings.Default.LoginCookie = lc;
                            Settings.Default.Save();

                            IFileManager fileManager = new FileManager();
                            // Both upload API clients read the login cookie from the service
                            // client each time through the lambdas, so a cookie renewed later is
                            // used. Finalizing a recording is delegated to the service client.
                            m_uploadManager.InitializeFileUploader(new Upload.TalmevelFileUploaderFactory(
                                                                        new Upload.TalmevelUploadApiClient(
                                                                            RuntimeConfig.UploadApiEndpoint,
                                                                            forceCookieRenewal => Common.GetLoginCookie(CourseCastClient),
                                                                            fileManager,
                                                                            Upload.UploadHelpers.GetUploadPolicyConfigurations(
                                                                                result.RecorderApiRequestTimeoutInSeconds,
                                                                                result.RecorderUploadRequestTimeoutInSeconds,
                                                                                result.RecorderApiConcurrentRequestCount,
                                                                                result.RecorderUploadConcurrentRequestCount)),
                                                                        new Upload.TalmevelFileUploaderOptions()),
                                                                   Upload.UploadHelpers.GetSetUploadStatusApiClient(
                                                                       this.RuntimeConfig.UploadApiEndpoint,
                                                                       forceCookieRenewal => Common.GetLoginCookie(CourseCastClient),
                                                                       SystemSettings.Default.SuppressAuthTokenRefreshPeriod),
                                                                   Properties.Common.Default.DeleteAfterUploadDelay,
                                                                   result.UploadApiWindowsRecorderMinVersion,//Find out if we are beyond the min version needed to support the new finalization flow
                                                                   m_server,
                                                                   (recordingManifest) => this.CourseCastClient.FinalizeRecording(recordingManifest));

                            Logger.LogSafe(
                                EventDefinition.UploadConfigurationApplied, 
                                result.UploadApiWindowsRecorderMinVersion, 
                                RuntimeConfig.DataReceiverEndpoint, 
                                RuntimeConfig.UploadApiEndpoint,                                 
                                result.UploaderChunkSize,
                                result.LegacyUploadSendChunkVersion,
                                result.RecorderApiRequestTimeoutInSeconds ?? -1,
                                result.RecorderUploadRequestTimeoutInSeconds ?? -1,
                                result.RecorderApiConcurrentRequestCount ?? -1,
                                result.RecorderUploadConcurrentRequestCount ?? -1);

                            // A pending OAuth session or folder is looked up in the background.
                            // Otherwise a known default folder is announced right away, if anyone
                            // listens.
                            if (m_oauthSessionId != Guid.Empty || m_oauthFolderId != Guid.Empty)
                            {
                                ThreadPool.QueueUserWorkItem(new WaitCallback(GetSessionAndFolderInfo));
                            }
                            else if(DefaultFolderId != Guid.Empty && RecordingInfoSet != null)
                            {
                                RecordingInfo info = new RecordingInfo
                                {
                                    SessionGroupID = DefaultFolderId,
                                    SessionGroupLabel = DefaultFolderName
                                };

                                RecordingInfoSet(this, new ContentEventArgs<RecordingInfo>(info));
                            }

                            if (UserID != persistedUserId && UserUpdated != null)
                            {
                                UserUpdated(this, EventArgs.Empty);
                            }

                            // read the capacitites and set settings accordingly
                            try
                            {
                                // The capabilities GET runs synchronously here. A missing key
                                // throws, and the catch logs it, so a missing blacklist key also
                                // skips the alert.
                                var request = this.CreateWebRequest(SystemSettings.Default.Server, "Talmevel/PublicAPI/REST/capabilities", null, null);
                                request.ContentType = "application/json; charset=utf-8";
                                request.Method = "GET";
                                Dictionary<string, string> systemParameters = LoginManager.ParseResponseBody<Dictionary<string, string>>(LoginManager.GetResponseBody(request.GetResponse() as HttpWebResponse));
                                SystemSettings.Default.BlacklistedRecordingDevicesRegex = systemParameters["BlacklistedRecordingDevicesRegex"];

                                string alertMessage = systemParameters["RecordingClientsAlertMessage"];
                                // The alert is shown only when the message text is not blank. The
                                // URL and title are optional, and missing ones stay null.
                                if (!string.IsNullOrWhiteSpace(alertMessage))
                                {
                                    systemParameters.TryGetValue("RecordingClientsAlertMessage", out string message);
                                    systemParameters.TryGetValue("RecordingClientsAlertMessageURL", out string url);
                                    systemParameters.TryGetValue("RecordingClientsAlertMessageURLTitle", out string urlDisplayText);
                                    if (!string.IsNullOrEmpty(message) || !string.IsNullOrEmpty(url))
                                    {
                                        NotificationCenter.Instance.ShowNotification(new NotificationEntry()
                                        {
                                            Type = NotificationType.Info,
                                            Message = message,
                                            Url = url,
                                            UrlDisplayText = urlDisplayText
                                        });
                                    }
                                }
                            }
                            catch (Exception exception)
                            {
                                Logger.LogSafe(EventDefinition.Recorder_ReadCapabilitiesFailed, exception);
                            }

                            // New client versions are advertised only when the server allows it or
                            // the user is a recorder admin; otherwise saved version info is
                            // cleared.
                            if (result.AllowAdvertisementOfNewClientVersions || result.UserIsRecorderAdmin)
                            {
                                ClientVersionManager.Instance.InitializeWithAvailableVersion(
                                    result.CurrentRecorderVersion,
                                    result.RecorderDownloadUrl);
                            }
                            else
                            {
                                ClientVersionManager.Instance.ClearSavedVersionInformation();
                            }

                        }
                        else
                        {
                            this.LoginStatus = LoginStatus.UnableToLogin;
                            // An unavailable license asks for a license; any other non-available
                            // status asks the user to contact support.
                            LoginMessage = result.LicenseStatus == RecorderService.MachineLicenseStatus.Unavailable
                                               ? Resources.LoginManager_RequiresLicense
                                               : Resources.LoginManager_ContactSupport;
                        }
                    }
                    else if (result.IsLockedOut)
                    {
                        this.LoginStatus = LoginStatus.UnableToLogin;
                        LoginMessage = Resources.LoginManager_InvalidPassword;
                    }
                    else if (result.EulaAcceptanceRequired)
                    {
                        this.LoginStatus = LoginStatus.UnableToLogin;
                        LoginMessage = Resources.LoginManager_EulaAcceptanceRequired;
                    }
                    else if (result.NotAuthenticated)
                    {
                        this.LoginStatus = LoginStatus.UnableToLogin;
                        LoginMessage = Resources.LoginManager_LoginFailed;
                    }
                    else if (result.MissingWriteAccess)
                    {
                        this.LoginStatus = LoginStatus.NotLoggedIn;
                        LoginMessage = Resources.LoginManager_LoginFailed_WriteAccess;
                    }
                    else
                    {
                        this.LoginStatus = LoginStatus.UnableToLogin;
                        LoginMessage = Resources.LoginManager_LoginFailed;
                    }
                }
                catch (Exception ex)
                {
                    //Change the login message.  Also tell the client to go back to the login screen.
                    e = ex;
                }
            }
            // Any error resets the time offset and sets UnableToConnect. If the user declined the
            // server's certificate, the status becomes UnableToLogin instead. An undecided (null)
            // prompt keeps UnableToConnect.
            if (e != null)
            {
                TimeOffset = 0;
                SetException(e);
                if (s_userAcceptedServer.HasValue && !s_userAcceptedServer.Value)
                {
                    this.LoginStatus = LoginStatus.UnableToLogin;
                }
            }
        }

        private Cookie GetLoginCookie()
        {
            return Common.GetLoginCookie(CourseCastClient);
        }

        /// <summary>
        /// Runs on a thread pool thread. A pending session takes precedence over a folder. Both
        /// events are raised on this worker thread, so handlers must marshal to the UI themselves.
        /// Both ids are reset at the end whatever happened.
        /// </summary>
        private void GetSessionAndFolderInfo(object args)
        {
            RecordingInfo recordingInfo = null;
            bool? isBroadcast = null;
            string error = null;
            // Only used in log entries, so a missing client is logged as a placeholder.
            string server = CourseCastClient != null ? CourseCastClient.Url : "(no server)";

            if (m_oauthSessionId != Guid.Empty)
            {
                RecorderService.SimpleSession wsSession = null;
                try
                {
                    wsSession = CourseCastClient.GetWriteableSession(m_oauthSessionId);
                }
                catch (Exception e)
                {
                    wsSession = null;
                    error = Resources.LoginManager_ResumeSession_Failed;
                    Logger.Log(EventDefinition.Recorder_GetSessionAndFolderInfo_SessionException, e, m_oauthSessionId, server);
                }

                if (wsSession != null)
                {
                    recordingInfo = new RecordingInfo
                    {
                        SessionID = wsSession.publicID,
                        SessionLabel = wsSession.longName,
                        SessionGroupID = wsSession.sessionGroupPublicID,
                        SessionGroupLabel = wsSession.sessionGroupName
                    };

                    isBroadcast = wsSession.isBroadcast;
                }
                else if(string.IsNullOrEmpty(error))
                {
                    error = Resources.LoginManager_ResumeSession_NoSession;
                    Logger.Log(EventDefinition.Recorder_GetSessionAndFolderInfo_NoSession, m_oauthSessionId, server);
                }
            }
            else if (m_oauthFolderId != Guid.Empty)
            {
                RecorderService.SimpleSessionGroup wsSessionGroup = null;
                try
                {
                    wsSessionGroup = CourseCastClient.GetWriteableSessionGroup(m_oauthFolderId);
                }
                catch (Exception e)
                {
                    wsSessionGroup = null;
                    error = Resources.LoginManager_RecordToFolder_Failed;
                    Logger.Log(EventDefinition.Recorder_GetSessionAndFolderInfo_FolderException, e, m_oauthFolderId, server);
                }

                if (wsSessionGroup != null)
                {
                    recordingInfo = new RecordingInfo
                    {
                        SessionGroupID = wsSessionGroup.publicID,
                        SessionGroupLabel = wsSessionGroup.longName
                    };
                }
                else if (string.IsNullOrEmpty(error))
                {
                    error = Resources.LoginManager_RecordToFolder_NoFolder;
                    Logger.Log(EventDefinition.Recorder_GetSessionAndFolderInfo_NoFolder, m_oauthFolderId, server);
                }
            }

            if (recordingInfo != null)
            {
                FireRecordingInfoSet(recordingInfo);
            }

            if (isBroadcast != null)
            {
                FireIsBroadcastSet(isBroadcast.Value, recordingInfo);
            }

            // Errors are shown in a warning box on the UI thread, after any events have been
            // raised.
            if (!string.IsNullOrEmpty(error))
            {
                Common.PerformOnUIThread(delegate (object arg)
                {
                    MessageBox.Show(error, Resources.Warning, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return null;
                }, null);
            }

            m_oauthFolderId = Guid.Empty;
            m_oauthSessionId = Guid.Empty;
        }

        /// <summary>
        /// Raises the event only when there are subscribers, on the calling thread.
        /// </summary>
        public void FireRecordingInfoSet(RecordingInfo info)
        {
            if (RecordingInfoSet != null)
            {
                RecordingInfoSet(this, new ContentEventArgs<RecordingInfo>(info));
            }
        }

        /// <summary>
        /// The tuple pairs the broadcast flag with the recording info, which can be null.
        /// </summary>
        public void FireIsBroadcastSet(bool isBroadcast, RecordingInfo recordingInfo)
        {
            if (IsBroadcastSet != null)
            {
                var args = new Tuple<bool, RecordingInfo>(isBroadcast, recordingInfo);
                IsBroadcastSet(this, new ContentEventArgs<Tuple<bool, RecordingInfo>>(args));
            }
        }

        /// <summary>
        /// Queued on the UI dispatcher and not awaited. A failure logs out but restores the message
        /// that Logout blanks. Success moves to the create-recording tab, resetting it, unless that
        /// tab is already shown.
        /// </summary>
        private void OnExternalOAuthLoginFinished(bool result)
        {
            Common.UIDispatcher.BeginInvoke((Action)(() =>
            {
                if (!result || this.LoginStatus != LoginStatus.LoggedIn)
                {
                    string loginMessage = this.LoginMessage;
                    Logout();
                    if (!string.IsNullOrEmpty(loginMessage))
                    {
                        LoginMessage = loginMessage;//this should show "unable to login" but the server will override with a "hello guest"
                    }
                }
                else
                {
                    if (!((MainWindow)(App.Instance.MainWindow)).IsCreateTabSelected())
                    {
                        ((MainWindow)(App.Instance.MainWindow)).ResetRecording();
                        ((MainWindow)(App.Instance.MainWindow)).SetTab(ManagerTab.CreateRecording);
                    }
                }
            }));
        }

        /// <summary>
        /// Always records the server. A new client is built only when there is none or its URL
        /// differs from the service URL for this server. Rebuilding resets the status and the
        /// certificate-acceptance state, so trust decisions apply to one server only. Failure drops
        /// the client, reports the error and returns false.
        /// </summary>
        private bool EnsureClients(string server)
        {
            m_server = server;

            //if a server gets recreated, need to ensure we're actually deleting the client first.
            bool creatingClient = CourseCastClient == null || (CourseCastClient.Url != ServiceLocations.GetRecorderServiceLocationFromHostName(server));
            if (creatingClient)
            {
                LoginStatus = LoginStatus.NotLoggedIn;

                try
                {
                    s_userAcceptedServer = null;
                    s_acceptedCertificateHashes.Clear();

                    {
                        CourseCastClient = new RecorderService.Recorder();
                        CourseCastClient.CookieContainer = new CookieContainer();

                        CourseCastClient.Url = ServiceLocations.GetRecorderServiceLocationFromHostName(server);

                        // Completion events are wired on each new client; without them, async
                        // logins and queries would never report back.
                        CourseCastClient.GetSessionGroupsCompleted += new RecorderService.GetSessionGroupsCompletedEventHandler(GetSessionGroupsCompleted);
                        CourseCastClient.GetSessionsCompleted += new RecorderService.GetSessionsCompletedEventHandler(GetSessionsCompleted);
                        CourseCastClient.LoginWithPasswordCompleted += new RecorderService.LoginWithPasswordCompletedEventHandler(LoginWithPasswordCompleted);
                        CourseCastClient.LoginWithCookieCompleted += new RecorderService.LoginWithCookieCompletedEventHandler(LoginWithCookieCompleted);
                        CourseCastClient.LoginWithOAuthCompleted += new RecorderService.LoginWithOAuthCompletedEventHandler(LoginWithOAuthCompleted);
                    }

                    CourseCastClient.Proxy = GetProxy();
                    
                    CourseCastClient.UserAgent = Constants.TalmevelClientUserAgent;
                }
                catch (Exception e)
                {
                    CourseCastClient = null;
                    SetException(e);

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The user state must be a UniqueAsyncDelegate. Cancellation and errors call back with
        /// false and null. The finally block makes sure the callback runs even if SetException
        /// throws.
        /// </summary>
        private void GetSessionGroupsCompleted(object sender, RecorderService.GetSessionGroupsCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                (e.UserState as UniqueAsyncDelegate).Callback(false, null);
                return;
            }

            if (e.Error != null)
            {
                try
                {
                    SetException(e.Error);
                }
                finally
                {
                    (e.UserState as UniqueAsyncDelegate).Callback(false, null);
                }
            }
            else
            {
                (e.UserState as UniqueAsyncDelegate).Callback(true, e.Result);
            }
        }

        /// <summary>
        /// Same completion contract as GetSessionGroupsCompleted, for session lists.
        /// </summary>
        private void GetSessionsCompleted(object sender, RecorderService.GetSessionsCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                (e.UserState as UniqueAsyncDelegate).Callback(false, null);
                return;
            }

            if (e.Error != null)
            {
                try
                {
                    SetException(e.Error);
                }
                finally
                {
                    (e.UserState as UniqueAsyncDelegate).Callback(false, null);
                }
            }
            else
            {
                (e.UserState as UniqueAsyncDelegate).Callback(true, e.Result);
            }
        }

        /// <summary>
        /// Accepts a certificate with no policy errors, or one whose hash the user accepted while
        /// acceptance is in effect. Chain errors showing a partial chain or untrusted root queue
        /// one Yes/No prompt at a time. The current connection still gets false, and a Yes starts a
        /// fresh login. A name mismatch alone never prompts.
        /// </summary>
        private static bool RemoteCertificateValidationCallback(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors errors)
        {
            bool defaultAcceptance = false;

            // The hash is only a lookup key and the store ignores case, so "AB" and "ab" match.
            string certHash = cert != null ? cert.GetCertHashString() : null;
            bool userAcceptedCert = s_userAcceptedServer.HasValue && s_userAcceptedServer.Value
                                    && !string.IsNullOrEmpty(certHash) && s_acceptedCertificateHashes.ContainsKey(certHash);

            bool keyAndHostGood = (errors == SslPolicyErrors.None) || defaultAcceptance || userAcceptedCert;
            if (!keyAndHostGood && ((errors & SslPolicyErrors.RemoteCertificateChainErrors) == SslPolicyErrors.RemoteCertificateChainErrors) && (chain.ChainStatus.Length != 0))
            {
                bool partialChain = chain.ChainStatus.Any(cs => cs.Status == X509ChainStatusFlags.PartialChain);
                bool untrustedRoot = chain.ChainStatus.Any(cs => cs.Status == X509ChainStatusFlags.UntrustedRoot);

                if (partialChain || untrustedRoot)
                {
                    if (!s_waitingOnUserPrompt)
                    {
                        s_waitingOnUserPrompt = true;

                        Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            MessageBoxResult dontTrustReject;

                            dontTrustReject = MessageBox.Show(Application.Current.MainWindow,
                                                              string.Format(Resources.LoginManager_InvalidCertDescription, SystemSettings.Default.Server),
                                                              Resources.LoginManager_InvalidCert,
                                                              MessageBoxButton.YesNo,
                                                              MessageBoxImage.Question);

                            if (dontTrustReject == MessageBoxResult.Yes)
                            {
                                if (!string.IsNullOrEmpty(certHash))
                                {
                                    // The hash is remembered for the retry, which EnsureClients
                                    // keeps only while the same server stays in use.
                                    s_acceptedCertificateHashes[certHash] = true;
                                }
                                s_userAcceptedServer = true;

                                if (((MainWindow)Application.Current.MainWindow).m_login != null)
                                {
                                    ((MainWindow)Application.Current.MainWindow).m_login.AttemptLogin();
                                }
                            }
                            else
                            {
                                // A rejection marks the server as declined, which OnLogin turns
                                // into UnableToLogin, and logs out.
                                s_userAcceptedServer = false;

                                ((App)Application.Current).LoginManager.Logout();
                            }

                            s_waitingOnUserPrompt = false;
                        }));
                    }
                }
            }

            return keyAndHostGood;
        }

        private void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private LoginStatus m_loginStatus;
        private string m_loginStatusDescription;
        private string m_loginMessage;
        private bool m_userIsRecorderAdmin;
        /// <summary>
        /// Null means no decision yet for the current server, true means the user accepted it, and
        /// false means they declined.
        /// </summary>
        private static bool? s_userAcceptedServer;
        private static bool s_waitingOnUserPrompt;
        private static ConcurrentDictionary<string, bool> s_acceptedCertificateHashes;
        private static ConcurrentDictionary<Type, DataContractJsonSerializer> s_jsonSerializers;

        /// <summary>
        /// Lets tests bypass the license check in OnLogin.
        /// </summary>
        internal void SetInUnitTest(bool inUnitTest)
        {
            m_inUnitTest = inUnitTest;
        }

        // Callback to wait on login to finish.
        public delegate void LoginComplete(bool success);

        /// <summary>
        /// Base address of the local named pipe. The endpoint name below is appended to it.
        /// </summary>
        private const string c_oauthLoginServiceBaseAddress = "net.pipe://localhost/TalmevelRecorder";
        private const string c_oauthLoginServiceName = "OAuthLoginHandler";
    }
}
