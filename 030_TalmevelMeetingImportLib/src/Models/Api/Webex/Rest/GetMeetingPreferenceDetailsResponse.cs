using System.Collections.Generic;
using Newtonsoft.Json;

namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Rest
{
    /// <summary>
    /// Response type of the webex rest getPreferences api.
    /// </summary>
    public class GetMeetingPreferenceDetailsResponse
    {
        /// <summary>
        /// webex site details represented under getPreferences rest call.
        /// </summary>
        public List<SiteDetail> sites { get; set; }

        /// <summary>
        /// Details about the webex site settings.
        /// </summary>
        public class SiteDetail
        {
            /// <summary>
            /// Url of the webex site.
            /// </summary>
            public string siteUrl { get; set; }

            /// <summary>
            /// Indicates whether the site is user's default webex site.
            /// </summary>
            [JsonProperty("default")]
            public bool isDefault { get; set; }
        }
    }
}
