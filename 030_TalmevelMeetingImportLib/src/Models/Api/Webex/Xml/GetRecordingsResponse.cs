/*
 * Paged Webex XML response holding the recordings returned for one page.
 */
using System.Collections.Generic;

namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Xml
{
    public class GetRecordingsResponse : WebexXmlPaginableResponse
    {
        public List<WebexRecording> WebexRecordings { get; set; }
    }
}
