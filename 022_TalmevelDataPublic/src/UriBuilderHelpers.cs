using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Text;
using Microsoft.Security.Application;

namespace Talmevel.Data.Public
{
    /// <summary>
    /// Helper methods for UriBuilders
    /// </summary>
    public static class UriBuilderHelpers
    {
        private const string QueryStringParameterFormat = "{0}={1}";

        /// <summary>
        /// Converts the object's non-default properties into a NameValueCollection, with the property names being the keys and the object's properties' non-default values being the NameValueCollection values
        /// </summary>
        /// <param name="obj">The object we wish to convert to a NameValueCollection</param>
        /// <returns>A NameValueCollection with the object's properties and non-default prooperty values</returns>
        public static NameValueCollection ToNameValueCollection(this object obj)
        {
            NameValueCollection result = new NameValueCollection();

            foreach (PropertyInfo prop in obj.GetType().GetProperties())
            {
                object value = prop.GetValue(obj);
                if (!UriBuilderHelpers.IsDefaultValue(prop.PropertyType, value))
                {
                    // value is never null here, because IsDefaultValue treats null as default.
                    result[prop.Name] = value.ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// Retrieve whether the current parameter is the default value for its type
        /// </summary>
        /// <param name="type">The parameter's type</param>
        /// <param name="value">The parameter's current value</param>
        /// <returns>true if the value is the default value for the type provided</returns>
        public static bool IsDefaultValue(Type type, object value)
        {
            // A non-null boxed value is compared with a fresh default of its type, so 0, false and
            // Guid.Empty count as default. A Nullable<T> holding 0 is kept, because CreateInstance
            // of a nullable type gives null.
            if (value != null && type.IsValueType)
            {
                object defaultValue = Activator.CreateInstance(type);
                return value.Equals(defaultValue);
            }
            else
            {
                // For reference types only null counts as default, so an empty string is still
                // written out.
                return value == null;
            }
        }

        /// <summary>
        /// Sets the query string with the specified name value collection
        /// </summary>
        /// <param name="_this">The UriBuilder to add the query string to</param>
        /// <param name="queryParameters">The query string parameters to add</param>
        public static void SetQueryParameters(this UriBuilder _this, NameValueCollection queryParameters)
        {
            StringBuilder queryStringBuilder = new StringBuilder();

            foreach (string prop in queryParameters.AllKeys)
            {
                // The separator goes only between pairs, so there is no leading or trailing "&".
                if (queryStringBuilder.Length > 0)
                {
                    queryStringBuilder.Append("&");
                }

                // Both name and value are encoded. A key holding several values yields them
                // comma-joined as one encoded value.
                queryStringBuilder.AppendFormat(QueryStringParameterFormat, Microsoft.Security.Application.Encoder.UrlEncode(prop), Microsoft.Security.Application.Encoder.UrlEncode(queryParameters[prop]));
            }

            // This replaces any existing query. An empty collection leaves an empty query.
            _this.Query = queryStringBuilder.ToString();
        }
    }
}
