namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Xml
{
    /// <summary>
    /// Null means the response did not say whether it is a personal room.
    /// </summary>
    public class GetSessionInfoResponse : HttpApiResponse
    {
        /// <summary>
        /// Indicates whether the queried recording ID is a personal meeting room recording.
        /// </summary>
        public bool? IsPersonalMeetingRoom { get; set; }
    }
}
