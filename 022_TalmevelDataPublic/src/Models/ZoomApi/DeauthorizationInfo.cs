/*
 * Maps a deauthorization payload's snake_case JSON: account, user and client ids, a signature, the
 * time, and whether user data may be kept.
 */
using Newtonsoft.Json;
using System;

namespace Talmevel.Data.Public.Models.ZoomApi
{
    public class DeauthorizationInfo
    {
        [JsonProperty(PropertyName = "account_id")]
        public string AccountId { get; set; }

        [JsonProperty(PropertyName = "user_data_retention")]
        public bool UserDataRetentionAllowed { get; set; }

        [JsonProperty(PropertyName = "user_id")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "signature")]
        public string Signature { get; set; }

        /// <summary>
        /// Not nullable, so a missing deauthorization_time leaves DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "deauthorization_time")]
        public DateTime DeauthorizationTime { get; set; }

        [JsonProperty(PropertyName = "client_id")]
        public string ClientId { get; set; }
    }
}
