/*
 * Maps sharing details: link source, file link, source, event time and content.
 */
using Newtonsoft.Json;
using System;

namespace Talmevel.Data.Public.Models.ZoomApi
{
    public class SharingDetails
    {
        [JsonProperty(PropertyName = "link_source")]
        public string LinkSource { get; set; }

        [JsonProperty(PropertyName = "file_link")]
        public string FileLink { get; set; }

        [JsonProperty(PropertyName = "source")]
        public string Source { get; set; }

        /// <summary>
        /// Not nullable, so a missing date_time leaves DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "date_time")]
        public DateTime EventTime { get; set; }

        [JsonProperty(PropertyName = "content")]
        public string Content { get; set; }
    }
}
