using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Talmevel.Telemetry;

namespace Talmevel.MeetingImport.Lib.Utils
{
    /// <summary>
    /// Telemetry helpers that tag metrics with the Zoom integration.
    /// </summary>
    public class ZoomTelemetryHelper
    {
        public static List<Dimension> GetZoomTelemetryDimensions()
        {
            return new List<Dimension> { new Dimension("MeetingIntegration", "Zoom") };
        }

        /// <summary>
        /// Given the complete request path (which includes parameters), extract a relevant metric name. This will remove
        /// parameters and cap paths at 2 tiers.
        /// </summary>
        /// <param name="requestPath">The complete request path, including host and path parameters</param>
        /// <param name="httpMethod">The HTTP method for the request</param>
        /// <param name="apiMetricName">The prefix to append to the endpoint name</param>
        /// <returns>The metric name, such as ZoomAPI_GET_/users/userId</returns>
        public static string GetMetricNameFromApiRequestPath(string requestPath, HttpMethod httpMethod, string apiMetricName = "ZoomAPI")
        {
            string pathWithoutParameters = requestPath;

            int indexOfFirstParam = requestPath.IndexOf('?');
            if (indexOfFirstParam >= 0)
            {
                pathWithoutParameters = requestPath.Substring(0, indexOfFirstParam);
            }

            if (pathWithoutParameters.StartsWith("/"))
            {
                pathWithoutParameters = pathWithoutParameters.Substring(1);
            }

            var pathBySlash = pathWithoutParameters.Split('/').ToList();
            var pathTiers = pathBySlash.Take(2).ToList();
            var trimmedPath = "/" + string.Join("/", pathTiers);
            apiMetricName = apiMetricName + "_" + httpMethod.ToString() + "_" + trimmedPath;
            return apiMetricName;
        }
    }
}
