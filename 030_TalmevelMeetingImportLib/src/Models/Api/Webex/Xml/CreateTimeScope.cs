namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Xml
{
    /// <summary>
    /// Time window for Webex creation-time queries; times are kept as strings.
    /// </summary>
    public class CreateTimeScope
    {
        public string createTimeStart { get; set; }

        // If blank, assume current time.
        public string createTimeEnd { get; set; }

        // Required.
        public string timeZoneID { get; set; }
    }
}
