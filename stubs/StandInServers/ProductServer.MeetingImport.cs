// The product server's connection token endpoint, which hands the meeting import (030's ExternalOAuthClient) a
// fresh access token for an external provider, refreshing it on the server's side: each call issues a new one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandInServers
{
    public partial class ProductServer
    {
        /// <summary>The token last issued for each provider ("type/affiliationId/id/externalProviderPublicId").</summary>
        public Dictionary<string, string> ConnectionTokens { get; } = new Dictionary<string, string>();

        [Route("GET", @"/api/ConnectionToken")]
        private StandInResponse ConnectionToken(StandInRequest request)
        {
            var parts = new[] { "type", "affiliationId", "id", "externalProviderPublicId" }.Select(request.QueryValue).ToArray();
            var provider = string.Join("/", parts);
            if (parts.Any(string.IsNullOrEmpty) || !Guid.TryParse(parts[3], out _))
            {
                return StandInResponse.WithStatus(400, "type, affiliationId, id and externalProviderPublicId are required");
            }

            var token = $"{request.QueryValue("type")}-{Guid.NewGuid():N}";
            lock (ConnectionTokens)
            {
                ConnectionTokens[provider] = token;
            }
            return StandInResponse.Text(token);
        }
    }
}
