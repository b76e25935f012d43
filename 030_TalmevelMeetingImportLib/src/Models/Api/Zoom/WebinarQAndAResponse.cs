using System;
using System.Collections.Generic;

namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    /// <summary>
    /// Q&amp;A of one webinar instance; uuid tells apart several runs of the same webinar id.
    /// </summary>
    public class WebinarQAndAResponse
    {
        /// <summary>
        /// Webinar Id
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// Meeting Universal Id
        /// </summary>
        public string uuid { get; set; }
        /// <summary>
        /// Webinar start time.
        /// </summary>
        public DateTime start_time { get; set; }
        /// <summary>
        /// List of Questions Details.
        /// </summary>
        public List<Questioner> questions { get; set; }
    }
}
