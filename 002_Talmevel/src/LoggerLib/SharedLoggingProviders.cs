/*
 * Supplies IPropertyProvider implementations that PropertyFormatter calls to break web and
 * collection values into named properties, which it then formats one by one. Each provider casts
 * the value with as and returns null when the type does not match. PropertyFormatter drops null
 * results and falls back to ToString when no provider yields a property. An HttpContext thus
 * expands into its request and response, and those into their own fields, as far as providers are
 * mapped for their runtime types.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using Talmevel.Shared;

namespace SharedLoggingProviders
{
    /// <summary>
    /// A property dictionary logs as its own entries.
    /// </summary>
    public class PropertiesProvider : IPropertyProvider
    {
        public IDictionary<string, object> GetProperties(object value)
        {
            // A dictionary with any other value type gives null, not an empty map.
            return value as IDictionary<string, object>;
        }
    }

    /// <summary>
    /// Only the request and the response of a context are logged; the rest of it is too much.
    /// </summary>
    public class HttpContextProvider : IPropertyProvider
    {
        public IDictionary<string, object> GetProperties(object value)
        {
            var context = value as HttpContext;
            return context == null ? null : new Dictionary<string, object>
            {
                { "Request", context.Request },
                { "Response", context.Response },
            };
        }
    }

    public class HttpRequestProvider : IPropertyProvider
    {
        public IDictionary<string, object> GetProperties(object value)
        {
            var request = value as HttpRequest;
            return request == null ? null : new Dictionary<string, object>
            {
                { "Url", request.Url },
                { "HttpMethod", request.HttpMethod },
                { "UserHostAddress", request.UserHostAddress },
                { "Headers", request.Headers },
                { "Cookies", request.Cookies },
            };
        }
    }

    public class HttpResponseProvider : IPropertyProvider
    {
        public IDictionary<string, object> GetProperties(object value)
        {
            var response = value as HttpResponse;
            return response == null ? null : new Dictionary<string, object>
            {
                { "StatusCode", response.StatusCode },
                { "StatusDescription", response.StatusDescription },
                { "ContentType", response.ContentType },
            };
        }
    }

    public class NameValueCollectionProvider : IPropertyProvider
    {
        public IDictionary<string, object> GetProperties(object value)
        {
            var collection = value as NameValueCollection;
            // Null keys, which NameValueCollection allows, are dropped, and Distinct keeps
            // ToDictionary from throwing on a repeated key. A key with several values yields them
            // as one comma-joined string.
            return collection?.AllKeys.Where(key => key != null).Distinct().ToDictionary(key => key, key => (object)collection[key]);
        }
    }

    /// <summary>
    /// Cookies are logged by name with the length of their value, so no session or sign-in value reaches a log.
    /// </summary>
    public class HttpCookieCollectionProvider : IPropertyProvider
    {
        public IDictionary<string, object> GetProperties(object value)
        {
            var cookies = value as HttpCookieCollection;
            // A null cookie value counts as empty. A cookie named sid with value "abc123" logs as
            // sid = 6 characters, and one with no value as 0 characters.
            return cookies?.AllKeys.Where(key => key != null).Distinct()
                .ToDictionary(key => key, key => (object)string.Format("{0} characters", (cookies[key].Value ?? string.Empty).Length));
        }
    }
}
