using Talmevel.Data;
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using System.Web;
using System.Net;
using Talmevel.Shared;
using Talmevel.Common;
using Newtonsoft.Json;
using System.Security;
using System.Security.Principal;
using Talmevel.Common.Helpers;

namespace Talmevel.Shared.Helpers
{
    /// <summary>
    /// WebHelpers contains common static helper methods that are used
    /// in multiple pages
    /// </summary>
    public static class WebHelpers
    {
        /// <summary>
        /// Length passed to CryptographyHelpers.GetRandomString for the nonce embedded in each CSRF
        /// token.
        /// </summary>
        private static readonly int nonceLength = 24;

        /// <summary>
        /// The maximum date time.
        /// </summary>
        public static DateTime MaxDateTime
        {
            get
            {                
                // Whole seconds only, so this is not equal to DateTime.MaxValue, which also
                // carries the sub-second ticks. A new instance is built on every read.
                return new DateTime(9999, 12, 31, 23, 59, 59, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Returns the root server URL for a given host, protocol and subPage
        /// </summary>
        /// <param name="scheme"></param>
        /// <param name="webServerFQDN"></param>
        /// <param name="subPage"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static string GetFullServerUrl(string scheme, string webServerFQDN, string subPage, string parameters = null)
        {
            // No hash part is passed. A null or empty parameters string also leaves out the '?'.
            return GetFullServerUrlWithParams(scheme, webServerFQDN, subPage, parameters, null);
        }
        /// <summary>
        /// Returns the root server URL for a given host, protocol, subpage and query/hash params.
        /// </summary>
        /// <param name="scheme"></param>
        /// <param name="webServerFQDN"></param>
        /// <param name="subPage"></param>
        /// <param name="queryParams"></param>
        /// <param name="hashParams"></param>
        /// <returns></returns>
        public static string GetFullServerUrlWithParams(string scheme, string webServerFQDN, string subPage, string queryParams, string hashParams)
        {
            // base url with placeholders {0-4}
            string rtnUrl = "{0}://{1}/{2}";
            if (!string.IsNullOrEmpty(queryParams))
            {
                rtnUrl += "?{3}";
            }
            if (!string.IsNullOrEmpty(hashParams))
            {
                rtnUrl += "#{4}";
            }

            // A null subPage gives an empty path. Otherwise the app root is prefixed unless it is
            // already there, and leading slashes are dropped because the format supplies the '/'.
            string subpage = subPage != null? GetAppRelativeUrl(subPage).TrimStart(new char[] {'/'}) : string.Empty;
            // remove leading protocol characters from the protocol string ie. ://
            return string.Format(rtnUrl, scheme.Trim(':', '/'), webServerFQDN, subpage, queryParams ?? string.Empty, hashParams ?? string.Empty);
        }

        /// <summary>
        /// Returns the root server URL for a given host, using the http scheme
        /// </summary>
        /// <param name="webServerFQDN"></param>
        /// <param name="subPage"></param>
        /// <returns></returns>
        public static string GetFullServerUrlHttp(string webServerFQDN, string subPage)
        {
            return WebHelpers.GetFullServerUrl(Uri.UriSchemeHttp, webServerFQDN, subPage);
        }

        /// <summary>
        /// Get application relative url (strips leading / and injects)
        /// </summary>
        /// <param name="subPage"></param>
        /// <returns></returns>
        public static string GetAppRelativeUrl(string subPage)
        {
            // The app root test is a case-insensitive prefix match, so a path that already starts
            // with it is not prefixed a second time.
            if (IsAppRelativeUrl(subPage))
            {
                return subPage;
            }
            // Leading slashes are stripped, so "/a" and "a" both become appRoot + "/a".
            return Settings.Default.appRoot + "/" + subPage.TrimStart('/');
        }
        /// <summary>
        /// Generates a query string from a collection
        /// and the embed options/presets from a supplied EmbedOptions object
        /// </summary>
        /// <param name="options">an EmbedOptions object</param>
        /// <param name="queryParameters">querystring</param>
        /// <returns></returns>
        public static NameValueCollection AddEmbedOptionsToCollection(EmbedOptions options, NameValueCollection queryParameters)
        {
            // Convert.ToString turns a null value into an empty string, so unset options are
            // skipped below.
            string autoplay = Convert.ToString(options.Autoplay);
            string startTime = Convert.ToString(options.StartTime);
            string showTitle = Convert.ToString(options.ShowTitle);
            string showBreakout = Convert.ToString(options.ShowBreakout);
            string showCaptions = Convert.ToString(options.ShowCaptions);
            string showLogo = Convert.ToString(options.ShowLogo);

            // NameValueCollection.Add appends. A key already present keeps its old value and gains
            // this one, and the indexer then returns both comma-joined.
            if (!string.IsNullOrEmpty(autoplay))
            {
                queryParameters.Add("autoplay", autoplay);
            }
            if (!string.IsNullOrEmpty(options.Interactivity))
            {
                queryParameters.Add("interactivity", options.Interactivity);
            }
            if (!string.IsNullOrEmpty(startTime))
            {
                queryParameters.Add("start", startTime);
            }
            if (!string.IsNullOrEmpty(showTitle))
            {
                queryParameters.Add("showtitle", showTitle);
            }
            if (!string.IsNullOrEmpty(showBreakout))
            {
                queryParameters.Add("offerviewer", showBreakout);
            }
            if (!string.IsNullOrEmpty(showCaptions))
            {
                queryParameters.Add("captions", showCaptions);
            }
            if (!string.IsNullOrEmpty(showLogo))
            {
                queryParameters.Add("showbrand", showLogo);
            }

            // The collection passed in is modified in place and then returned.
            return queryParameters;

        }

        /// <summary>
        /// Removes the quality factor value from a Accept-Language header string
        /// to derive the language code.
        /// </summary>
        /// <param name="acceptLanguageUserAgentString">The raw UserAgent Accept-Language header value.</param>
        /// <returns></returns>
        public static string GetLanguageCodeForUserAgentString(string acceptLanguageUserAgentString)
        {
            string languageCode = null;
            if(acceptLanguageUserAgentString != null)
            {
                // Splitting on both ',' and ';' leaves the first language tag without its quality
                // value. For example, "en-US,en;q=0.9" gives "en-US". An empty header gives an
                // empty string, and only a null header gives null.
                string [] languageCodeAndRatingComponents = acceptLanguageUserAgentString.Split(',', ';');
                languageCode = languageCodeAndRatingComponents.Length >= 1 ? languageCodeAndRatingComponents[0] : null;
            }
            return languageCode;
        }

        /// <summary>
        /// Generates link to current self-managed help page
        /// given supportArea and helpArea.
        /// </summary>
        public static string GetHelpUrl(MajorSupportArea majorArea, MinorSupportArea minorArea)
        {
            // Only the text before the first dot is used, so "12.0.3.00003" gives the help version
            // "12".
            var rawVersion = "12.0.3.00003";
            var firstDotPosition = rawVersion.IndexOf('.');
            var helpVersion = rawVersion.Substring(0, firstDotPosition);

            // With no major area the path stops at the version, even if a minor area is given. The
            // minor area is used only together with a major area.
            if (majorArea == MajorSupportArea.None)
            {
                return string.Format(
                    "{0}/{1}",
                    Constants.TalmevelSupportPage,
                    helpVersion
                    );
            }
            else if (minorArea == MinorSupportArea.None)
            {
                return string.Format(
                    "{0}/{1}/{2}",
                    Constants.TalmevelSupportPage,
                    helpVersion,
                    majorArea.ToString().ToLower()
                );
            }
            else
            {
                return string.Format(
                    "{0}/{1}/{2}/{3}",
                    Constants.TalmevelSupportPage,
                    helpVersion,
                    majorArea.ToString().ToLower(),
                    minorArea.ToString().ToLower()
                );
            }
        }

        /// <summary>
        /// Given a server setting category name, generates a URL that navigates to that category on the settings page.
        /// </summary>
        public static string GetSettingsUrl(string settingsCategoryName)
        {
            // The category name is placed as given between %22 (an encoded double quote) inside
            // the fragment, so it must already be valid in a URL fragment.
            return string.Format("~/Pages/Admin/Settings.aspx#settingsCategory=%22{0}%22", settingsCategoryName);
        }

        /// <summary>
        /// Given a server setting category name, returns the URL for that category within the settings page.
        /// </summary>
        /// <param name="webServerFQDN"></param>
        /// <param name="settingsCategoryName"></param>
        /// <returns></returns>
        public static string GetFullSettingsUrl(string webServerFQDN, string settingsCategoryName)
        {
            // There is no "~/" here because GetFullServerUrl adds the app root itself. The '#'
            // fragment passes through as part of subPage.
            string subPage = string.Format("Pages/Admin/Settings.aspx#settingsCategory=%22{0}%22", settingsCategoryName);
            return WebHelpers.GetFullServerUrl(Uri.UriSchemeHttps, webServerFQDN, subPage);
        }

        /// <summary>
        /// Returns the forgot password link to which the user is directed upon requesting password assistance
        /// </summary>
        /// <param name="webServerFQDN"></param>
        /// <param name="tokenId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static string GetForgotPasswordUrl(string webServerFQDN, Guid tokenId, Guid userId)
        {
            // Guids format as 36 characters of hex digits and hyphens, so they need no URL
            // encoding.
            string subPage = string.Format("Pages/Auth/ForgotPassword.aspx?id={0}&tid={1}", userId, tokenId);
            return WebHelpers.GetFullServerUrl(Uri.UriSchemeHttps, webServerFQDN, subPage);
        }

        /// <summary>
        /// Returns a title, or the url encoded string of a provided url, from two strings
        /// </summary>
        /// <param name="title"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetHelpTitleOrUrl(string title, string url)
        {
            // A non-empty title wins over the URL. The chosen text is HTML-encoded, and when both
            // inputs are null or empty the result is "".
            return HttpUtility.HtmlEncode(!string.IsNullOrEmpty(title) ? title : !string.IsNullOrEmpty(url) ? url : string.Empty);
        }
        /// <summary>
        /// Returns a viewer url
        /// </summary>
        /// <param name="deliveryId"></param>
        /// <returns></returns>
        public static string FormatRelativeViewerUrlVideo(Guid deliveryId)
        {
            // There is no leading slash, so this can be passed as subPage to GetFullServerUrl,
            // which adds the app root.
            return "Pages/Viewer.aspx" + string.Format("?id={0}", deliveryId);
        }
        /// <summary>
        /// Returns a playlist viewer/embed url
        /// </summary>
        /// <param name="deliveryId"></param>
        /// <returns></returns>
        public static string FormatRelativeViewerUrlPlaylist(Guid deliveryId)
        {
            return "Pages/Viewer.aspx" + string.Format("?pid={0}", deliveryId);
        }
        /// <summary>
        /// Returns an editor url
        /// </summary>
        /// <param name="deliveryId"></param>
        /// <returns></returns>
        public static string FormatRelativeEditorUrl(Guid deliveryId)
        {
            return "Pages/Viewer.aspx" + string.Format("?id={0}&edit=true", deliveryId);
        }
        /// <summary>
        /// Returns an invitee viewer url
        /// </summary>
        /// <param name="inviteId"></param>
        /// <returns></returns>
        public static string FormatRelativeViewerInviteUrl(Guid inviteId)
        {
            return "Pages/Viewer.aspx" + string.Format("?tid={0}", inviteId);
        }
        /// <summary>
        /// Returns an embed url for video
        /// </summary>
        /// <param name="deliveryId">the id of the video to be embedded.</param>
        /// <returns></returns>
        public static string FormatRelativeEmbedUrlVideo(Guid deliveryId)
        {
            return "Pages/Embed.aspx" + string.Format("?id={0}&v={1}", deliveryId, 1);
        }
        /// <summary>
        /// Returns an embed url for playlist
        /// </summary>
        /// <param name="deliveryId">the id of the playlist to be embedded.</param>
        /// <returns></returns>
        public static string FormatRelativeEmbedUrlPlaylist(Guid deliveryId)
        {
            return "Pages/Embed.aspx" + string.Format("?pid={0}&v={1}", deliveryId, 1);
        }


        /// <summary>
        /// Sets IsValid instead of returning a value, so it fits a ServerValidate handler. The
        /// input counts as valid only if something remains after CleanString.
        /// </summary>
        public static void HasSomeValidCleanedText(System.Web.UI.WebControls.ServerValidateEventArgs e, bool removeHtmlTags) {
            //Clean the string, but don't check for max length
            string cleanedValue = StringHelpers.CleanString(e.Value, removeHtmlTags);
            e.IsValid = !string.IsNullOrEmpty(cleanedValue);
        }

        /// <summary>
        /// Append a list of parameters to the given url.
        /// </summary>
        /// <param name="url">the initial url</param>
        /// <param name="parameters">
        /// a name value collection containing all of the 
        /// parameters to be added
        /// </param>
        /// <returns>
        /// a new url with the parameters appended
        /// </returns>
        public static string AppendParameters(string url, NameValueCollection parameters)
        {
            string modifiedUrl = "";
            // A null or empty url returns "" and ignores the parameters.
            if (!string.IsNullOrEmpty(url))
            {
                //append hashed parameters at end of url
                string hashParams = string.Empty;
                // The fragment is cut off first and appended again last, because text added after
                // '#' would become part of the fragment instead of the query. For example,
                // "p?a=1#t" plus b=2 gives "p?a=1&b=2#t".
                if (url.Contains('#')) {
                    hashParams = url.Substring(url.IndexOf('#'));
                    url = StringHelpers.RemoveSubstring(url, hashParams);
                }

                StringBuilder sb = new StringBuilder(url);
                // The first separator is '&' when the url already has a query and '?' otherwise.
                // After the first key it is always '&'.
                string paramPattern = url.Contains("?") ? "&{0}={1}" : "?{0}={1}";
                foreach (var paramKey in parameters.AllKeys)
                {
                    // Keys and values are inserted without URL encoding, so callers must pass them
                    // already encoded. A key with several values appears once, with its values
                    // comma-joined.
                    sb.AppendFormat(paramPattern, paramKey, parameters[paramKey]);
                    paramPattern = "&{0}={1}";
                }
                sb.Append(hashParams);
                modifiedUrl = sb.ToString();
            }
            return modifiedUrl;
        }

        /// <summary>
        /// Adds a formatted string of parameters to the given url.
        /// </summary>
        /// <param name="url">the initial url</param>
        /// <param name="parameters">
        /// a string containing all of the 
        /// parameters to be added
        /// </param>
        /// <returns>
        /// a new url with the parameters appended
        /// </returns>
        /// 

        public static string AppendParameters(string url, string parameters)
        {
            // url must not be null, since IndexOf runs before any check.
            var index = url.IndexOf('#');
            var baseUrl = url;
            var hashParams = String.Empty;
            // A leading '?' is dropped, so "?a=1" and "a=1" give the same result. Null or empty
            // parameters return url unchanged.
            parameters = (parameters ?? String.Empty).TrimStart('?');

            if (!string.IsNullOrEmpty(parameters))
            {
                if (!string.IsNullOrEmpty(url))
                {
                    if (index != -1)
                    {
                        baseUrl = url.Substring(0, index);
                        // The fragment, including its '#', is kept aside and appended after the
                        // new parameters. For example, "p?x=1#h" plus "y=2" gives "p?x=1&y=2#h".
                        hashParams = url.Substring(index, url.Length - index);
                    }

                    string conjuction = baseUrl.Contains("?") ? "&" : "?";
                    url = string.Format("{0}{1}{2}{3}", baseUrl, conjuction, parameters, hashParams);
                }
                else
                {
                    // With an empty url the result is the bare parameters string, with no '?'.
                    url = parameters;
                }
            }

            return url;
        }

        /// <summary>
        /// Adds hash parameter to given url.
        /// </summary>
        /// <param name="url">the initial url</param>
        /// <param name="parameters">
        /// a string containing all of the 
        /// parameters to be added
        /// </param>
        /// <returns>
        /// a new url with the parameters appended. Leaves url unchanged if provided hashParameter is empty
        /// </returns>
        /// 
        /// <remarks>
        /// We need this API (rather than combining with AppendParameters) because the hash portion of the URL must be appended after the URL query string.
        /// </remarks>
        public static string AppendHashParameters(string url, string hashParameter)
        {
            //append hash parameters to right of existing hash (as opposed to appending to left of first hash earlier in url
            var index = url.IndexOf('#');
            var baseUrl = url;
            var hashParams = String.Empty;

            // If either input is empty, url is returned unchanged. url must still be non-null,
            // because IndexOf runs first.
            if (!string.IsNullOrEmpty(hashParameter) && !string.IsNullOrEmpty(url))
            {
                if (index != -1)
                {
                    baseUrl = url.Substring(0, index);
                    // index + 1 skips the '#'. For example, "p#a=1" plus "b=2" gives "p#a=1&b=2".
                    hashParams = url.Substring(index + 1, url.Length - index - 1);

                    //append
                    hashParams = hashParams + "&" + hashParameter;
                }
                else
                {
                    // With no existing fragment, "p" plus "b=2" gives "p#b=2".
                    hashParams = hashParameter;
                }

                url = baseUrl + "#" + hashParams;
            }

            return url;
        }

        /// <summary>
        /// Removes the specified query parameters from the provided URL
        /// </summary>
        /// <param name="url">URL containing the query parameters to be removed</param>
        /// <param name="paramNames">query parameter names</param>
        /// <returns>URL string with the query parameters removed</returns>
        public static string RemoveQueryParameters(Uri url, params string[] paramNames)
        {
            // UriBuilder keeps the scheme, host, port, path and fragment, and only the query is
            // rebuilt.
            UriBuilder builder = new UriBuilder(url);

            // ParseQueryString decodes the values, and its ToString encodes them again. Name
            // lookups are case-insensitive.
            NameValueCollection queryParams = HttpUtility.ParseQueryString(builder.Query);
            
            foreach (string paramName in paramNames)
            {
                // Removing a name that is not present does nothing. Removing the last parameter
                // leaves an empty query and no '?'.
                queryParams.Remove(paramName);
            }

            //Prevents UriBuilder from prepending '?' to the stringified un-HTTP decoded query parameters.
            builder.Query = queryParams.ToString();
            
            return builder.Uri.ToString();
        }

        /// <summary>
        /// Used to add a query parameter to a URL. If the query parameter already exists, its value is replaced.
        /// </summary>
        /// <param name="url">URL string to which add or replace the query parameter</param>
        /// <param name="paramName">name of the parameter to add or replace</param>
        /// <param name="newParamValue">value to use for the query parameter</param>
        /// <returns>the URL string with the replaced or added query parameter</returns>
        public static string AddOrReplaceQueryParameterValue(string url, string paramName, string newParamValue)
        {
            string newUrl = url;
            
            if (!string.IsNullOrEmpty(newUrl))
            {
                // new Uri throws UriFormatException for relative or malformed input, so only
                // absolute URLs are accepted.
                newUrl = RemoveQueryParameters(new Uri(newUrl), paramName);

                NameValueCollection parameters = new NameValueCollection();
                parameters.Add(paramName, newParamValue);
                
                // The new pair goes after any remaining parameters and before the fragment. It is
                // not URL-encoded.
                newUrl = AppendParameters(newUrl, parameters);
            }
            
            return newUrl;
        }

        /// <summary>
        /// Identify if a URL is relative to the application
        /// </summary>
        /// <param name="subPage">the url to check</param>
        /// <returns></returns>
        public static bool IsAppRelativeUrl(string subPage)
        {
            // This is an ordinal, case-insensitive prefix test against Settings.Default.appRoot.
            return subPage.StartsWith(Settings.Default.appRoot, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Checks to make sure a DNS name was provided that contains no invalid characters
        /// </summary>
        /// <param name="dnsName">Dns Name to check</param>
        /// <returns>True if the DNS name contains only valid Hostname characters.</returns>
        /// <remarks>
        /// Does not currently handle punycode encoding 
        /// see http://stackoverflow.com/questions/2467711/c-sharp-nameresolution for punycode otption
        /// See http://technet.microsoft.com/en-us/library/cc959336.aspx for rules for characters
        /// </remarks>
        public static bool IsValidDnsName(this string dnsName)
        {
            bool result = false;
            // A leading dot, a trailing dot ("host.") or ".." gives an empty label, and the name
            // then fails. Char.IsLetterOrDigit also accepts non-ASCII letters and digits.
            string[] labels = dnsName.Split(".".ToCharArray());
            if (!string.IsNullOrEmpty(dnsName))
            {
                result = labels.All(s => !string.IsNullOrEmpty(s) && s.ToCharArray().All(c => Char.IsLetterOrDigit(c) || c == '-')); ;
            }
            return result;
        }

        /// <summary>
        /// Validates a user's email address.
        /// </summary>
        /// <param name="emailAddress">the email address to be validated</param>
        public static bool ValidateEmailAddress(string emailAddress)
        {
            // Null or empty input fails before the regex runs.
            return (!string.IsNullOrEmpty(emailAddress) && Constants.EmailValidator.IsMatch(emailAddress));
        }

        /// <summary>
        /// returns true if the user agent indicates OSX
        /// </summary> 
        public static bool IsMac(String userAgent)
        {
            // This is an ordinal, case-sensitive substring test.
            return (!String.IsNullOrEmpty(userAgent)) && userAgent.Contains("Mac OS X");
        }

        /// <summary>
        /// Captures the digits and dots after "Mac OS X/". For example, "Mac OS X/10.15.7" gives
        /// "10.15.7".
        /// </summary>
        private static Regex MacVersionFromRecorderRegex = new Regex(@"Mac OS X/([\.\d]+)", RegexOptions.IgnoreCase);

        public static string GetMacVersionFromRecorder(string userAgent)
        {
            // userAgent must not be null, because Regex.Match throws on null.
            Match match = MacVersionFromRecorderRegex.Match(userAgent);
            if (match.Success)
            {
                string versionBlock = match.Groups[1].Value;
                // The group is [\.\d]+, so a successful match never yields an empty value.
                ChkExpect.IsNotNullOrEmpty(versionBlock, "versionBlock");
                return versionBlock;
            }
            return null;
        }

        /// <summary>
        /// returns true if the user is employing OSX and using Safari
        /// </summary>
        public static bool IsMacSafari(String userAgent)
        {
            // Chrome on a Mac also reports "Safari", so agents containing "Chrome" are excluded.
            return IsMac(userAgent) && userAgent.Contains("Safari") && !userAgent.Contains("Chrome");
        }

        /// <summary>
        /// Returns a bool indicating if the useragent is a Talmevel/Recorder
        /// </summary>
        public static bool IsTalmevelUserAgent(string userAgent)
        {
            // Matches "Talmevel/" anywhere in the string, case-sensitively, not only at the start.
            Regex talmevelUserAgentPrefix = new Regex(@"Talmevel/");
            return !string.IsNullOrEmpty(userAgent) && talmevelUserAgentPrefix.IsMatch(userAgent);

        }

        /// <summary>
        /// Returns the version number from a supplied Talmevel userAgent, or null if not available
        /// </summary>
        public static Version VersionFromTalmevelUserAgent(string userAgent)
        {
            Version versionFromUserAgent = null;
            Regex pattern =
                        new Regex(@"\bTalmevel\/(\S*)\b");
            // Talmevel/12.0.0.0-0 version string

            if (pattern.IsMatch(userAgent))
            {
                Match m = pattern.Match(userAgent);
                if (m.Groups.Count > 1)
                {
                    // userAgent must be non-null because IsMatch throws on null. If the captured
                    // text is not a plain dotted version, TryParse leaves the result null.
                    Version.TryParse(m.Groups[1].Value, out versionFromUserAgent);
                }
            }

            return versionFromUserAgent;
        }

        /// <summary>
        /// returns true if the user is employing OSX and using Firefox
        /// </summary>
        public static bool IsMacFirefox(String userAgent)
        {
            return IsMac(userAgent) && userAgent.Contains("Firefox");
        }

        /// <summary>
        /// returns true if the user is employing IE
        /// </summary>
        public static bool IsIE(String userAgent)
        {
            // Older IE reports "MSIE". IE 11 does not, so it is recognised by "Trident/7" followed
            // later by "rv:11".
            return !string.IsNullOrEmpty(userAgent) && (userAgent.Contains("MSIE") || Regex.IsMatch(userAgent, @"Trident/7.*rv:11"));
        }
        
        /// <summary>
        /// IE is not supported. Please choose a different browser.
        /// </summary>
        /// <returns>true if current browser is supported; false otherwise.</returns>
        public static bool IsSupportedBrowser(HttpRequest request)
        {
            // Only IE is rejected. Any other user agent, or a missing one, counts as supported.
            return !IsIE(request.UserAgent);
        }

        /// <summary>
        /// Detect if Firefox or another client using firefox(such as Epiphan) is being utilized.
        /// </summary>
        public static bool IsFirefox(String userAgent)
        {
            // Any agent containing "Firefox" matches, including Mac Firefox and clients that carry
            // the Firefox token.
            return !string.IsNullOrEmpty(userAgent) && userAgent.Contains("Firefox");
        }

        /// <summary>
        /// Detect if we're probably the Facebook Crawler. 
        /// </summary>
        /// <param name="userAgent">expects context.Request.UserAgent</param>
        /// <returns></returns>
        public static bool IsFacebookCrawler(String userAgent)
        {
            // The match is case-insensitive, and a null agent returns false.
            return userAgent != null && Regex.IsMatch(userAgent, "FacebookExternalHit|FaceBot", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Detect if Epiphan is being used to make the request.
        /// </summary>
        public static bool IsEpiphan(String userAgent)
        {
            return userAgent != null && userAgent.Contains("EpiphanRecorder");
        }

        /// <summary>
        /// special case for sliverlight versions
        /// </summary>
        /// <param name="userAgent">For sliverlight version checking, mac firefox users get a higher minimum version</param>
        /// <returns></returns>
        public static string SilverlightMinVersion(string userAgent)
        {
            string minSilverlightVersion = "4.0.50401.0";
            if (IsMacFirefox(userAgent))
            {
                minSilverlightVersion = "5.1.10411.0";
            }
            return minSilverlightVersion;
        }

        /// <summary>
        /// Returns the url from which silverlight can be downloaded
        /// </summary>
        public static string SilverlightDownloadUrl()
        {
            return "http://go.microsoft.com/fwlink/?LinkID=149156&v=5.1.10411.0";
        }

        public static string GetHostnameWithoutPort(string rawHostname)
        {
            string hostname = "";

            if (rawHostname != null)
            {
                // A bare "host:8080" has no "://", so a scheme is prepended to let Uri parse it.
                // Uri.Host then drops the port, so "example.com:8080" gives "example.com". Null
                // gives "", and unparsable input throws UriFormatException.
                if (!rawHostname.Contains(Uri.SchemeDelimiter))
                {
                    rawHostname = Uri.UriSchemeHttp + Uri.SchemeDelimiter + rawHostname;
                }

                var url = new Uri(rawHostname);
                hostname = url.Host;
            }
            return hostname;
        }

        /// <summary>
        /// Tries to retrieve the direct URL within the specified response 
        /// header collection for the 'next' page in a set of paginated results.
        /// </summary>
        /// <param name="responseHeaders">The returned response header collection</param>
        /// <param name="nextUrl">The next page URL, if available</param>
        /// <returns>True if the next page is accessible, false otherwise.</returns>
        public static bool TryParseLinkHeaderForNextPage(WebHeaderCollection responseHeaders, out string nextUrl) {
            return TryParseLinkHeaderForResourceLink(responseHeaders, "rel=\"next\"", out nextUrl);
        }

        /// <summary>
        /// Tries to retrieve the direct URL within the specified response 
        /// header collection for the 'last' page in a set of paginated results.
        /// </summary>
        /// <param name="responseHeaders">The returned response header collection</param>
        /// <param name="lastUrl">The last page URL, if available</param>
        /// <returns>True if the last page is accessible, false otherwise.</returns>
        public static bool TryParseLinkHeaderForLastPage(WebHeaderCollection responseHeaders, out string lastUrl) {
            return TryParseLinkHeaderForResourceLink(responseHeaders, "rel=\"last\"", out lastUrl);
        }

        /// <summary>
        /// Tries to retrieve the direct URL within the specified response 
        /// header collection for the specified resource link in a set of paginated results.
        /// </summary>
        /// <param name="responseHeaders">The returned response header collection</param>
        /// <param name="relLink">The resource link</param>
        /// <param name="pageUrl">The next page URL, if available</param>
        /// <returns>True if the resource link is accessible, false otherwise.</returns>
        public static bool TryParseLinkHeaderForResourceLink(WebHeaderCollection responseHeaders, string relLink, out string pageUrl) {
            pageUrl = null;

            if (responseHeaders != null && responseHeaders["Link"] != null) {
                string[] linkInformation = responseHeaders["Link"].Split(new char[] { '<', '>', ';', ',', ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                // The loop starts at 1 because token 0 has no preceding URL. The match is
                // case-insensitive, the rel text must match exactly (including quotes and no
                // spaces), and only the first match is used.
                for (int x = 1; x < linkInformation.Length; x++) {
                    if (string.Compare(linkInformation[x], relLink, true) == 0) {
                        pageUrl = linkInformation[x - 1];
                        break;
                    }
                }
            }

            return pageUrl != null;
        }

        /// <summary>
        /// validates paramValue is represented in the path in the correct format
        /// </summary>
        /// <param name="paramName">parameter name</param>
        /// <param name="paramValue">parameter value</param>
        /// <param name="path">the path string to validate</param>
        /// <returns></returns>
        public static NameValueCollection ValidateParamInPath(string paramName, string paramValue, string path)
        {
            // The value is URL-encoded before the substring test, so path must contain the encoded
            // form. The collection returned holds the raw value, or is empty when the pair is
            // already in the path.
            string formatedParamString = String.Format("{0}={1}", paramName, HttpUtility.UrlEncode(paramValue));

            NameValueCollection queryParameters = new NameValueCollection();

            // if the path does not contain the param key  or the param key's value is not the expected value
            if (!path.Contains(formatedParamString))
            {
                queryParameters.Add(paramName, paramValue);
            }

            return queryParameters;
        }

        /// <summary>
        /// removes a paramters from the given path
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="paramValue"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string RemoveParamFromPath(string paramName, string paramValue, string path)
        {

            // When the parameter directly follows '?', the removed text is "name=value&" if the
            // path has other parameters and "?name=value" if not. Otherwise it is "&name=value".
            // For example, "p?a=1&b=2" gives "p?b=2", "p?a=1" gives "p", and "p?x=1&a=1" gives
            // "p?x=1". Replace removes every occurrence.
            string parameterformatString = "&{0}={1}";

            if (path.Contains("?" + paramName))
            {
                if (path.Contains("&"))
                {
                    parameterformatString = "{0}={1}&";
                }
                else
                {
                    parameterformatString = "?{0}={1}";
                }
            }

            string removeablePathParamString = String.Format(parameterformatString, paramName, HttpUtility.UrlEncode(paramValue));

            // remove removeablePathParamString from path;
            return path.Replace(removeablePathParamString, string.Empty);
        }

        /// <summary>
        /// Validates that the passed in string is URL Encoded before returning it
        /// </summary>
        /// <param name="urlToVerify">URL to verify</param>
        /// <returns>Re-encoded URL string if required</returns>
        public static string EnsureUrlEncoded(string urlToVerify)
        {
            string returnURL = urlToVerify;

            // new Uri throws for relative or malformed input.
            Uri myUri = new Uri(urlToVerify);

            // A well-formed string is returned exactly as given. Otherwise AbsoluteUri gives the
            // escaped form, so a space becomes %20.
            if (!myUri.IsWellFormedOriginalString())
            {
                returnURL = myUri.AbsoluteUri;
            }
            return returnURL;
        }

        /// <summary>
        /// Creates and inserts into the HttpResponse an HTTP-Only, Session Cookie with a unique value known by the server.
        /// </summary>
        /// <param name="removeSameSiteAttribute">Flag for whether or not to set SameSite and Secure to specific settings</param>
        public static string CreateEncryptedCsrfCookie(Guid userId, DateTime? expirationDate, HttpResponse response, string userAgent, bool removeSameSiteAttribute)
        {
            string nonce = CryptographyHelpers.GetRandomString(nonceLength);

            // The token is serialised to JSON and then encrypted, so its user id and expiry can be
            // read only by decrypting.
            string jsonTokenString = CryptographyHelpers.Encrypt(
                JsonConvert.SerializeObject(new CsrfToken
                {
                    UserId = userId,
                    Nonce = nonce,
                    ExpirationDate = expirationDate,
                    CreatedDate = DateTime.UtcNow
                }));
                        
            // No Expires is set, so the browser keeps this as a session cookie, and expirationDate
            // is enforced only inside the token. The cookie holds the URL-encoded ciphertext,
            // while the method returns it unencoded.
            HttpCookie csrfCookie = new HttpCookie("csrfToken", HttpUtility.UrlEncode(jsonTokenString));
            
            csrfCookie = SetSameSiteValues(csrfCookie, userAgent, removeSameSiteAttribute);

            // Set overwrites a cookie of the same name already in the collection. Add would put a
            // second one alongside it.
            if (response.Cookies["csrfToken"] != null)
            {
                response.Cookies.Set(csrfCookie);
            }
            else
            {
                response.Cookies.Add(csrfCookie);
            }

            return jsonTokenString;
        }

        /// <summary>
        /// Compares a user account against a provided cookie token to verify authenticity.
        /// </summary>
        /// <param name="csrfCookie">The Talmevelprotection HttpCookie to verify the token</param>
        /// <param name="currentUserId">The user account performing the action</param>
        /// <param name="encryptedToken">The encrypted value of a Post request's Talmevelprotection field</param>
        /// <returns></returns>
        public static bool ValidateEncryptedCsrfToken(HttpCookie csrfCookie, Guid currentUserId, string encryptedToken)
        {
            CsrfToken csrfData = null;
            bool isTokenValid = false;

            // The cookie value and the posted token must be identical strings before anything is
            // decrypted.
            if (csrfCookie != null && !string.IsNullOrEmpty(csrfCookie.Value) &&
                !string.IsNullOrEmpty(encryptedToken) && csrfCookie.Value.Equals(encryptedToken))
            {
                csrfData = GetCsrfTokenFromString(encryptedToken);

                if (csrfData != null && csrfData.UserId == currentUserId)
                {
                    // A null expiration never expires. Otherwise it must be later than the current
                    // UTC time, and the token's user id must match too.
                    if (!csrfData.ExpirationDate.HasValue || (csrfData.ExpirationDate.HasValue && csrfData.ExpirationDate > DateTime.UtcNow))
                    {
                        isTokenValid = true;
                    }
                }
            }

            return isTokenValid;
        }

        /// <summary>
        /// Decrypts a provided string using Talmevel's cryptography library. 
        /// </summary>
        /// <returns>A CSRF token object based on the decrypted value of the provided cookie.  If not CsrfToken object is detected, null is returned.</returns>
        public static CsrfToken GetCsrfTokenFromString(string tokenString)
        {
            // Any failure to decrypt or deserialise gives null instead of an exception, and
            // callers treat null as invalid.
            CsrfToken csrfToken = null;
            try
            {
                string decryptedTokenString = CryptographyHelpers.Decrypt(tokenString);
                if (!string.IsNullOrEmpty(decryptedTokenString))
                {
                    csrfToken = JsonConvert.DeserializeObject<CsrfToken>(decryptedTokenString);
                }
            }
            catch (Exception)
            {
                csrfToken = null;
            }
            return csrfToken;
        }
        /// <summary>
        /// Validates that a request is Cross Site References.  Prevents logout attacks
        /// 
        /// Throws an UnauthorizedAccessException if the request token does not match the cookie.
        /// </summary>
        public static void ValidateCsrfToken(HttpRequest request)
        {
            string authenticationType = null;
            if (request.IsAuthenticated)
            {
                authenticationType = request.LogonUserIdentity?.AuthenticationType;
            }

            // Bearer, JWT and None identities are exempt. All others, including unauthenticated
            // requests with no type, must send an X-Csrf-Token header. The comparisons are ordinal
            // and case-sensitive.
            if (String.IsNullOrWhiteSpace(authenticationType) || (!authenticationType.Equals("Bearer") && !authenticationType.Equals("JWT") && !authenticationType.Equals("None")))
            {
                HttpCookie cookie = request.Cookies.Get("csrfToken");
                var requestToken = HttpUtility.UrlDecode(request.Headers.Get("X-Csrf-Token"));

                //cookie is null or the requested csrf token does not match the cookie value
                if (cookie == null || string.IsNullOrEmpty(cookie.Value) || HttpUtility.UrlDecode(cookie.Value) != requestToken)
                {
                    throw new UnauthorizedAccessException();
                }
            }
        }

        /// <summary>
        /// Validates that a request is Cross Site References.  Prevents logout attacks or a user using a stale tab to perform an action
        /// </summary>
        /// <param name="csrfCookie">the csrf cookie or null</param>
        /// <param name="passedToken">the result of calling GetCsrfToken</param>
        public static void ValidateCsrfToken(HttpCookie csrfCookie, string passedToken)
        {
            if (csrfCookie == null || string.IsNullOrEmpty(csrfCookie.Value) || string.IsNullOrEmpty(passedToken))
            {
                throw new UnauthorizedAccessException();
            }

            // An ordinal comparison with no URL decoding, so both values must be in the same
            // encoded or decoded form.
            if (csrfCookie.Value != passedToken)
            {
                //deliberately did not throw a "I know what you did!!!" exception here, we don't know why the tokens didn't match
                throw new UnauthorizedAccessException();
            }
        }

        /// <summary>
        /// Tells whether http status code is a 2xx
        /// </summary>
        /// <param name="_this">HttpStatusCode</param>
        /// <returns>true if status code is 2xx, otherwise returns false</returns>
        public static bool IsSuccessStatusCode(this HttpStatusCode _this)
        {
            // The range is 200 through 299 inclusive. For example, 204 gives true and 300 gives
            // false.
            return ((int)_this) >= 200 && !(((int)_this) > 299);
        }

        /// <summary>
        /// Try parses a url allowing for //host/path, ///host/path, ://host/path, 
        /// and //host/path formatted url strings
        /// </summary>
        /// <returns>An Absolute url if input is only relative 
        /// For example, //host/path would output https://host/path
        /// while relative/path would output relative/path
        /// </returns>
        public static bool TryParseUri(string urlString, out Uri uri)
        {
            uri = null;
            //per RFC 3986 sec 3.2: Match Scheme + :
            if (String.IsNullOrEmpty(urlString))
            {
                return false;
            }

            if (urlString.StartsWith("//"))
            {
                urlString = "https:" + urlString;
            }
            else if (urlString.StartsWith("://"))
            {
                urlString = "https" + urlString;
            }

            return Uri.TryCreate(urlString, UriKind.RelativeOrAbsolute, out uri);
        }

        public static bool IsCurrentHostUrl(Uri redirectUri, string currentHost)
        {
            // A null URI gives false. Relative URIs count as the current host, and absolute ones
            // need a case-insensitive host match.
            return (redirectUri != null && (!redirectUri.IsAbsoluteUri || string.Equals(redirectUri.Host, currentHost, StringComparison.CurrentCultureIgnoreCase)));
        }

        public static bool IsPublicRestAPIOrOAuth2Path(string urlPath)
        {
            // An API path counts unless it also matches the internal API pattern, while OAuth2
            // paths always count.
            bool isRestAPIUrl = Constants.APIUrlSegmentRegex.IsMatch(urlPath) && !Constants.InternalAPIUrlSegmentRegex.IsMatch(urlPath);
            bool isOAuth2Url = Constants.OAuth2URLSegmentRegex.IsMatch(urlPath);

            return isRestAPIUrl || isOAuth2Url;
        }

        public static HttpCookie SetSameSiteValues(HttpCookie cookie, string userAgentString, bool removeSameSiteAttribute)
        {
            // SameSite=None is paired with Secure because browsers that honour it require both.
            // Agents flagged by DisallowsSameSiteNone, or callers asking for removal, get no
            // SameSite attribute.
            if(!userAgentString.DisallowsSameSiteNone() && !removeSameSiteAttribute)
            {
                cookie.SameSite = SameSiteMode.None;
                cookie.Secure = true;
            }
            else
            {
                cookie.SameSite = (SameSiteMode)(-1); // Unspecified: the attribute is left out
            }
            return cookie;
        }
    }
}
