/*
 * Builds the full URL of each server service endpoint from a host name. Each public method picks a
 * fixed path and passes it to ServiceUrl, which adds a scheme only when the name has none and
 * joins the two with a single slash.
 */
using System;

namespace Talmevel.Shared.Locations
{
    /// <summary>
    /// Addresses of the server's services. A host name without a scheme gets https; a name given with a scheme (and
    /// port) keeps it.
    /// </summary>
    public static class ServiceLocations
    {
        public static string GetRecorderServiceLocationFromHostName(string hostName)
        {
            return ServiceUrl(hostName, "Talmevel/Services/RecorderService.svc");
        }

        public static string GetAuthPublicAPILocationFromHostName(string hostName, bool useHttps)
        {
            // useHttps only matters for a bare host name; a name that already has a scheme keeps
            // it either way.
            return ServiceUrl(hostName, "Talmevel/PublicAPI/4.0/Auth.svc", useHttps ? Uri.UriSchemeHttps : Uri.UriSchemeHttp);
        }

        public static string FQDNWebServerServiceTasksEndpoint(string webServer)
        {
            return ServiceUrl(webServer, "Talmevel/Services/ServiceTasks.svc");
        }

        public static string GetUploadApiLocationFromHostName(string hostName)
        {
            return ServiceUrl(hostName, "Talmevel/PublicAPI/UploadAPI");
        }

        public static string GetSSFMediaServerIngestFromHostName(string hostName)
        {
            return ServiceUrl(hostName, "Talmevel/Services/BroadcastIngest.svc");
        }

        private static string ServiceUrl(string hostName, string path, string scheme = "https")
        {
            string root = hostName.Contains("://") ? hostName : scheme + "://" + hostName;
            return root.TrimEnd('/') + "/" + path;
        }
    }
}
