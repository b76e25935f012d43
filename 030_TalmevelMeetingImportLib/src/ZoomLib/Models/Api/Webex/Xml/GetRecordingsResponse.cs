/*
 * Response model adding a list of WebexRecording entries to the inherited HttpApiResponse fields.
 */
using Talmevel.MeetingImport.Lib.Models;
using Talmevel.MeetingImport.Lib.Models.Api.Webex;
using Talmevel.MeetingImport.Lib.Models.Api.Webex.Xml;
using System.Collections.Generic;

namespace ZoomLib.Models.Api.Webex.Xml
{
    public class GetRecordingsResponse : HttpApiResponse
    {
        public List<WebexRecording> WebexRecordings { get; set; }
    }
}
