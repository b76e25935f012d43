using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    public enum StreamRequestDataSource
    {
        [EnumMember]
        Unknown = 0,

        [EnumMember]
        ServicesRestAPI = 1,   // REST services
        [EnumMember]
        PodcastRequest = 2,    // Services podcast requests

        [EnumMember]
        IISLog = 3,

        /// <summary>
        /// Kept so value 4 stays taken; the Obsolete attribute makes any new reference raise a
        /// build warning.
        /// </summary>
        [EnumMember]
        [Obsolete("We no longer use Akamai.")]
        AkamaiLog = 4,

        [EnumMember]
        CloudFrontRTMPLog = 5,

        [EnumMember]
        CloudFrontHTTPLog = 6,

        [EnumMember]
        AnalyticsIngest = 7     // Field server output requests sent via analytics ingest service
    }
}
