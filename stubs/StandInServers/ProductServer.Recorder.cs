// Recorder area of the product-server stand-in: the recorder web service (RecorderService.svc, SOAP 1.1
// document/literal, namespace http://tempuri.org/) that the recorder's SOAP client calls, and the broadcast channel
// the recorder puts its live HLS segments and playlists to. A login decrypts the password it is sent with the key the
// server shares with the program, checks it against the user a test registered and sets the auth cookie; the
// machine's licence is always answered "Unavailable". Sessions a recording registers or adds are
// kept, and so are the manifests of finalized recordings and the files put to a broadcast channel; a folder exists
// when a test made it. An operation the stand-in does not serve gets a SOAP fault.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace StandInServers
{
    public partial class ProductServer
    {
        public const string AuthCookieName = ".ASPXAUTH";

        private static readonly XNamespace Tempuri = "http://tempuri.org/";
        private readonly Dictionary<string, string> authTokens = new Dictionary<string, string>();

        /// <summary>
        /// The key the server shares with the program (Talmevel.Shared's CryptographyKey, as the tests' web.json and
        /// Recorder.json ship it): a password login sends the password encrypted with it (CryptographyHelpers.Encrypt).
        /// </summary>
        public string CryptographyKey { get; set; } = "APU7PAYYCQwyFqLM2Td/nN6J5cgSUKvbbkr4yqm8zIE=";

        /// <summary>The users that can log in (name to password).</summary>
        public Dictionary<string, string> RecorderUsers { get; } = new Dictionary<string, string>();

        /// <summary>The sessions recordings were added or registered to, by id (their name).</summary>
        public Dictionary<Guid, string> RecorderSessions { get; } = new Dictionary<Guid, string>();

        /// <summary>The folders (session groups) a test made; ConfirmFolderExists answers from them.</summary>
        public HashSet<Guid> RecorderFolders { get; } = new HashSet<Guid>();

        /// <summary>The manifests of the recordings finalized through the recorder service.</summary>
        public List<string> FinalizedManifests { get; } = new List<string>();

        /// <summary>What was put to the broadcast channel, by path below it.</summary>
        public Dictionary<string, byte[]> BroadcastFiles { get; } = new Dictionary<string, byte[]>();

        /// <summary>The lowest recorder version that finalizes through the upload API (the login answer's).</summary>
        public string UploadApiWindowsRecorderMinVersion { get; set; } = "1.0";

        public string UploadApiEndpoint => BaseUrl + "Talmevel/PublicAPI/UploadAPI";

        [Route("POST", @"/Talmevel/Services/RecorderService\.svc")]
        private StandInResponse RecorderServiceSoap(StandInRequest request)
        {
            XElement operation = XElement.Parse(request.BodyText).Element(Soap + "Body").Elements().First();
            string name = operation.Name.LocalName;
            string user = AuthenticatedUser(request);
            var cookies = new List<string>();
            object result;

            switch (name)
            {
                case "LoginWithPassword":
                    result = Login(Value(operation, "userName"), Decrypt(Value(operation, "password")), cookies);
                    break;
                case "LoginWithCookie":
                    result = LoginResult(user != null && user == Value(operation, "userName"));
                    break;
                case "Logout":
                    lock (authTokens)
                    {
                        authTokens.Remove(request.Header("Cookie") ?? string.Empty);
                    }
                    result = null;
                    break;
                case "AddSession":
                case "StartRecordingEx":
                case "GetSessions":
                case "FinalizeRecording":
                case "ConfirmFolderExists":
                    if (user == null)
                    {
                        return SoapFault("s:Client", "Not logged in.");
                    }
                    result = SessionOperation(name, operation);
                    break;
                default:
                    return SoapFault("s:Client", $"The stand-in does not serve {name}.");
            }

            var response = new XElement(Tempuri + name + "Response");
            if (result != null)
            {
                response.Add(new XElement(Tempuri + name + "Result", result));
            }

            var answer = StandInResponse.Text(new XElement(Soap + "Envelope", new XElement(Soap + "Body", response)).ToString(SaveOptions.DisableFormatting), "text/xml; charset=utf-8");
            foreach (string cookie in cookies)
            {
                answer.Headers["Set-Cookie"] = cookie;
            }

            return answer;
        }

        [Route("PUT", @"/Talmevel/Broadcast/(?<path>.+)")]
        private StandInResponse BroadcastPut(StandInRequest request)
        {
            if (AuthenticatedUser(request) == null)
            {
                return StandInResponse.WithStatus(401);
            }

            lock (BroadcastFiles)
            {
                BroadcastFiles[request.RouteValues["path"]] = request.Body;
            }

            return StandInResponse.WithStatus(201);
        }

        /// <summary>The user whose auth cookie the request carries, or null.</summary>
        private string AuthenticatedUser(StandInRequest request)
        {
            string cookies = request.Header("Cookie") ?? string.Empty;
            foreach (string cookie in cookies.Split(';').Select(c => c.Trim()))
            {
                if (cookie.StartsWith(AuthCookieName + "=", StringComparison.Ordinal))
                {
                    lock (authTokens)
                    {
                        if (authTokens.TryGetValue(cookie.Substring(AuthCookieName.Length + 1), out string user))
                        {
                            return user;
                        }
                    }
                }
            }

            return null;
        }

        private object[] Login(string userName, string password, List<string> cookies)
        {
            bool known = userName != null && RecorderUsers.TryGetValue(userName, out string expected) && expected == password;
            if (known)
            {
                string token = Guid.NewGuid().ToString("N");
                lock (authTokens)
                {
                    authTokens[token] = userName;
                }
                cookies.Add($"{AuthCookieName}={token}; path=/");
            }

            return LoginResult(known);
        }

        private object[] LoginResult(bool success)
        {
            return new object[]
            {
                new XElement(Tempuri + "LoginSuccess", success),
                new XElement(Tempuri + "NotAuthenticated", !success),
                new XElement(Tempuri + "RecorderIsSupported", true),
                new XElement(Tempuri + "LicenseStatus", "Unavailable"),
                new XElement(Tempuri + "UploadApiWindowsRecorderMinVersion", UploadApiWindowsRecorderMinVersion),
                new XElement(Tempuri + "HLSBroadcastSegmentDurationSeconds", 4),
                new XElement(Tempuri + "RuntimeConfig",
                    new XElement(Tempuri + "ServerTime", (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds.ToString(CultureInfo.InvariantCulture)),
                    new XElement(Tempuri + "CanCreateSessionGroups", true),
                    new XElement(Tempuri + "DataReceiverEndpoint", BaseUrl + "Talmevel/Services/Receiver.svc"),
                    new XElement(Tempuri + "UploadApiEndpoint", UploadApiEndpoint))
            };
        }

        private object SessionOperation(string name, XElement operation)
        {
            switch (name)
            {
                case "AddSession":
                    return Session(Guid.NewGuid(), Value(operation, "name"));
                case "StartRecordingEx":
                    // A recording without a session asks for a new one (sessionInfo); otherwise it names its session.
                    XElement newSession = operation.Element(Tempuri + "sessionInfo");
                    bool create = newSession != null && newSession.Attribute(XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance") + "nil") == null;
                    Guid sessionId = create ? Guid.NewGuid() : Guid.Parse(Value(operation, "sessionID"));
                    string sessionName = create ? newSession.Element(Tempuri + "sessionName")?.Value : null;
                    return new object[] { new XElement(Tempuri + "session", Session(sessionId, sessionName)), new XElement(Tempuri + "timeOffset", 0) };
                case "ConfirmFolderExists":
                    lock (RecorderFolders)
                    {
                        return RecorderFolders.Contains(Guid.Parse(Value(operation, "folderID")));
                    }
                case "GetSessions":
                    lock (RecorderSessions)
                    {
                        return operation.Descendants(Tempuri + "guid").Select(g => Guid.Parse(g.Value)).Where(RecorderSessions.ContainsKey)
                            .Select(id => new XElement(Tempuri + "SimpleSession", Session(id, RecorderSessions[id]))).ToArray();
                    }
                default:
                    lock (FinalizedManifests)
                    {
                        FinalizedManifests.Add(Value(operation, "recordingManifest"));
                    }
                    return true;
            }
        }

        private IEnumerable<XElement> Session(Guid id, string sessionName)
        {
            lock (RecorderSessions)
            {
                RecorderSessions[id] = sessionName;
            }

            yield return new XElement(Tempuri + "publicID", id);
            yield return new XElement(Tempuri + "longName", sessionName);
            yield return new XElement(Tempuri + "deliveries", new XElement(Tempuri + "SimpleDeliveryInfo", new XElement(Tempuri + "PublicID", id)));
        }

        /// <summary>Base64 of the IV and the AES-256-CBC cipher text under CryptographyKey, as the program encrypts.</summary>
        private string Decrypt(string encrypted)
        {
            byte[] bytes = Convert.FromBase64String(encrypted);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Convert.FromBase64String(CryptographyKey);
                aes.IV = bytes.Take(aes.BlockSize / 8).ToArray();
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(bytes, aes.IV.Length, bytes.Length - aes.IV.Length));
            }
        }

        private static string Value(XElement operation, string parameter)
        {
            return operation.Element(Tempuri + parameter)?.Value;
        }

        private static StandInResponse SoapFault(string code, string message)
        {
            var fault = new XElement(Soap + "Fault", new XElement("faultcode", code), new XElement("faultstring", message), new XElement("detail"));
            return StandInResponse.Text(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap), new XElement(Soap + "Body", fault)).ToString(), "text/xml; charset=utf-8", 500);
        }
    }
}
