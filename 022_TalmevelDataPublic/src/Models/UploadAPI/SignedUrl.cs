/*
 * A URL paired with the HTTP method to use and an expiry time, which can be copied and checked for
 * expiry.
 */
using System;
using System.Net.Http;

namespace Talmevel.Data.Public.Models.UploadAPI
{
    public class SignedUrl : ICloneable
    {
        public string Url { get; set; }
        public HttpMethod HttpMethod { get; set; }

        public DateTime Expiration { get; set; }

        public object Clone()
        {
            return new SignedUrl
            {
                Url = this.Url,
                HttpMethod = this.HttpMethod,
                Expiration = this.Expiration
            };
        }

        public bool IsExpired()
        {
            // Compared against UtcNow, so Expiration has to be in UTC. A local time would move the
            // cutoff by the zone offset.
            return DateTime.UtcNow > Expiration;
        }
    }
}
