using System;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Web;

using Talmevel.Settings;

namespace Talmevel.Common.Helpers
{
    /// <summary>
    /// Helpers for dealing with URLs
    /// </summary>
    public static class UrlHelpers
    {
        public static string GetFullServerUrl(string scheme, string webServerFQDN, string subPage, string parameters = null)
        {
            return GetFullServerUrlWithParams(scheme, webServerFQDN, subPage, parameters, null);
        }

        public static string GetFullServerUrlWithParams(string scheme, string webServerFQDN, string subPage, string queryParams, string hashParams)
        {
            string url = "{0}://{1}/{2}";
            if (!String.IsNullOrEmpty(queryParams))
            {
                url += "?{3}";
            }

            if (!String.IsNullOrEmpty(hashParams))
            {
                url += "#{4}";
            }

            // The sub page is first rooted under appRoot, then its leading slash is dropped
            // because the format already puts one after the host. A null sub page gives an empty
            // path.
            string processedSubPage = subPage != null ? GetAppRelativeUrl(subPage).TrimStart('/') : string.Empty;
            return String.Format(url, scheme.Trim(':', '/'), webServerFQDN, processedSubPage, queryParams ?? string.Empty, hashParams ?? string.Empty);
        }

        public static string GetFullServerUrlHttp(string webServerFQDN, string subPage)
        {
            return GetFullServerUrl(Uri.UriSchemeHttp, webServerFQDN, subPage);
        }

        public static string GetAppRelativeUrl(string subPage)
        {
            if (IsAppRelativeUrl(subPage))
            {
                return subPage;
            }

            // A path not already under appRoot is prefixed with it; leading slashes are trimmed so
            // "/a" and "a" both give appRoot + "/a".
            return SettingsProvider<Settings>.Default.appRoot + "/" + subPage.TrimStart('/');
        }

        /// <summary>
        /// Appends a string of parameters to the url.  Handles $ character for attribute values
        /// 
        /// "http://www.site.com/page.aspx?ido=123", 
        /// "param1=base&param2=$attr$" 
        /// 
        /// would return "http://www.site.com/page.aspx?ido=123&param1=base&param2=$attr$"
        /// 
        /// </summary>
        public static string AppendParameters(string url, NameValueCollection parameters)
        {
            string newUrl = "";
            if (!string.IsNullOrEmpty(url))
            {
                // Allow us to append parameters to URLs with hashes in them -
                // We append them before the hash in the URL instead.
                string hashRemainder = string.Empty;
                if (url.Contains('#'))
                {
                    hashRemainder = url.Substring(url.IndexOf('#'));
                    // The fragment is taken off so the parameters land in the query part, then it
                    // is put back at the end.
                    url = url.RemoveSubstring(hashRemainder);
                }

                StringBuilder builder = new StringBuilder(url);
                // The first parameter starts with "?" unless the URL already has a query, and
                // every later one uses "&". Values are appended as given, with no encoding.
                string paramFormat = url.Contains("?") ? "&{0}={1}" : "?{0}={1}";
                // A null collection throws here; a null or empty URL returns "" before it is read.
                foreach (string param in parameters.AllKeys)
                {
                    builder.AppendFormat(paramFormat, param, parameters[param]);
                    paramFormat = "&{0}={1}"; //Once the first '?' is added, we just need the '&'s
                }

                builder.Append(hashRemainder);

                newUrl = builder.ToString();
            }

            return newUrl;
        }

        /// <summary>
        /// Appends an arbitrary string of parameters to the url.  Handles $ character for attribute values
        /// 
        /// "http://www.site.com/page.aspx?ido=123", 
        /// "param1=base&param2=$attr$" 
        /// 
        /// would return "http://www.site.com/page.aspx?ido=123&param1=base&param2=$attr$"
        /// 
        /// </summary>
        public static string AppendParameters(string url, string parameters)
        {
            // if there is a fragment on the end, hang on to it and remove it from the url for now.
            int fragBeginningIndex = url?.IndexOf('#') ?? -1;
            string urlWithoutFragment = url;
            string fragment = string.Empty;

            // prevent the string from being processed as an html href.
            parameters = (parameters ?? String.Empty).TrimStart('?');
            if (!String.IsNullOrEmpty(parameters))
            {
                if (!String.IsNullOrEmpty(url))
                {
                    if (fragBeginningIndex != -1)
                    {
                        urlWithoutFragment = url.Substring(0, fragBeginningIndex);
                        fragment = url.Substring(fragBeginningIndex, url.Length - fragBeginningIndex);
                    }
                    
                    string queryStringSeparator = urlWithoutFragment.Contains("?") ? "&" : "?";
                    url = String.Format("{0}{1}{2}{3}", urlWithoutFragment, queryStringSeparator, parameters, fragment);
                }
                else
                {
                    // With no base URL, the result is the parameter string alone, without a "?".
                    url = parameters;
                }
            }

            // A null or empty parameter string returns the URL unchanged, including null.
            return url;
        }

        /// <summary>
        /// Remove one or more query parameters from the given URL
        /// </summary>
        /// <param name="url">Url to remove parameters from</param>
        /// <param name="paramNames">Parameter names to remove</param>
        /// <returns>The new Url with the given parameters removed from the query</returns>
        public static string RemoveQueryParameters(Uri url, params string[] paramNames)
        {
            UriBuilder builder = new UriBuilder(url);
            NameValueCollection parameters = HttpUtility.ParseQueryString(builder.Query);
            foreach (string param in paramNames)
            {
                parameters.Remove(param);
            }

            // The collection returned by ParseQueryString re-encodes the remaining parameters when
            // it is turned back into a string.
            builder.Query = parameters.ToString();
            return builder.Uri.ToString();
        }

        /// <summary>
        /// Examine a url for the given paramName.  If it is present, replace its values with newParamValue.
        /// If it is not present append it to the query string, or set the query string to that parameter
        /// </summary>
        /// <param name="url">Url to add or replace the query parameter</param>
        /// <param name="paramName">Query parameter name to add or replace</param>
        /// <param name="newParamValue">New value for the query parameter</param>
        /// <returns>The new Url with the given parameter and value set</returns>
        public static string AddOrReplaceQueryParameterValue(string url, string paramName, string newParamValue)
        {
            // Remove the old query parameter if it exists, append the new one
            string newUrl = url;
            if (!string.IsNullOrEmpty(newUrl))
            {
                // The URL must be absolute, because the Uri constructor throws on a relative one.
                // Removing the parameter first means it ends up with a single value.
                newUrl = RemoveQueryParameters(new Uri(newUrl), paramName);
                NameValueCollection newParams = new NameValueCollection();
                newParams.Add(paramName, newParamValue);
                newUrl = AppendParameters(newUrl, newParams);
            }

            return newUrl;
        }

        /// <summary>
        /// Determines if the provided URL is an app-relative URL
        /// </summary>
        /// <param name="subPage">The URL to be evaluated</param>
        /// <returns></returns>
        public static bool IsAppRelativeUrl(string subPage)
        {
            // The prefix check ignores case and throws if subPage is null.
            return subPage.StartsWith(SettingsProvider<Settings>.Default.appRoot, StringComparison.OrdinalIgnoreCase);
        }
    }
}
