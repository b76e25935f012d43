namespace Talmevel.WebRtc.Janus
{
    using System;

    using Common;
    using Talmevel.WebRtc.Janus.Api;

    /// <summary>
    /// Janus utility.
    /// </summary>
    public static class JanusUtils
    {
        /// <summary>
        /// Creates janus api client.
        /// </summary>
        /// <param name="serverName">This indicates the server name.</param>
        /// <param name="authToken">This indicates the auth token of REST API.</param>
        /// <returns>Returns the janus api client.</returns>
        public static JanusApiClient CreateApiClient(string serverName, string authToken)
        {
            // Only the server name is checked here; the auth token is passed on as given, so a
            // null or blank token is not rejected at this point.
            ChkArg.IsNotNullOrWhiteSpace(serverName, "serverName must be provided");
            return new JanusApiClient(JanusUtils.GetEndpoint(serverName), authToken);
        }

        /// <summary>
        /// Gets janus gateway endpoint.
        /// </summary>
        /// <param name="serverName">This indicates the server name.</param>
        /// <returns>Returns the endpoint.</returns>
        public static string GetEndpoint(string serverName)
        {
            ChkArg.IsNotNullOrWhiteSpace(serverName, "serverName must be provided");

            // Trailing dots are stripped so a fully qualified name such as "media.example.org."
            // becomes "media.example.org" before it goes into the URL.
            serverName = serverName.TrimEnd('.');
            return string.Format("https://{0}/janus", serverName);
        }

        /// <summary>
        /// Creates janus admin api client.
        /// </summary>
        /// <param name="serverName">This indicates the server name.</param>
        /// <param name="adminSecret">This indicates the admin secret of REST API.</param>
        /// <returns>Returns the janus admin api client.</returns>
        public static JanusAdminApiClient CreateAdminApiClient(string serverName, string adminSecret)
        {
            ChkArg.IsNotNullOrWhiteSpace(serverName, "serverName must be provided");
            ChkArg.IsNotNullOrWhiteSpace(adminSecret, "adminSecret must be provided");
            return new JanusAdminApiClient(GetAdminEndpoint(serverName), adminSecret);
        }

        /// <summary>
        /// Gets janus gateway admin endpoint.
        /// </summary>
        /// <param name="serverName">This indicates the server name.</param>
        /// <returns>Returns the endpoint.</returns>
        public static string GetAdminEndpoint(string serverName)
        {
            ChkArg.IsNotNullOrWhiteSpace(serverName, "serverName must be provided");

            serverName = serverName.TrimEnd('.');
            // The admin endpoint always uses port 7889 and the "/admin" path, while GetEndpoint
            // uses the default HTTPS port and "/janus".
            return string.Format("https://{0}:7889/admin", serverName);
        }

        /// <summary>
        /// Validates the room number of integer.
        /// </summary>
        /// <param name="roomNumber">This indicates the room number.</param>
        public static void ValidateRoomNumber(int roomNumber)
        {
            ChkArg.IsInRangeInclusive<int>(roomNumber, JanusConstants.MinRoomNumber, JanusConstants.MaxRoomNumber, "roomNumber {0} is out of range", roomNumber);
        }

        /// <summary>
        /// Validates the room number of ulong.
        /// </summary>
        /// <param name="roomNumber">This indicates the room number.</param>
        public static void ValidateRoomNumber(ulong roomNumber)
        {
            // The bounds are widened from int, so any ulong above 2147483647 is rejected, and so
            // is 0.
            ChkArg.IsInRangeInclusive<ulong>(roomNumber, (ulong)JanusConstants.MinRoomNumber, (ulong)JanusConstants.MaxRoomNumber, "roomNumber {0} is out of range", roomNumber);
        }

        /// <summary>
        /// This gets the JanusConnectionType from an endpoint.
        /// </summary>
        /// <param name="endpoint">This indicates the janus endpoint</param>
        /// <returns>Returns the JanusConnectionType of endpoint</returns>
        public static JanusConnectionType GetConnectionType(string endpoint)
        {
            // The Unknown initial value is never returned: every branch either assigns a known
            // type or throws.
            JanusConnectionType connectionType = JanusConnectionType.Unknown;
            if (endpoint.StartsWith("https://"))
            {
                connectionType = JanusConnectionType.Https;
            }
            else if (endpoint.StartsWith("http://"))
            {
                connectionType = JanusConnectionType.Http;
            }
            else if (endpoint.StartsWith("wss://"))
            {
                connectionType = JanusConnectionType.Wss;
            }
            else if (endpoint.StartsWith("ws://"))
            {
                connectionType = JanusConnectionType.Ws;
            }
            else
            {
                throw new ArgumentException("Failed to get transmission protocol from specified value.", "endpoint");
            }

            return connectionType;
        }
    }
}
