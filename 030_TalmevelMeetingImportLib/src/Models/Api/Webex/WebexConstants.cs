namespace Talmevel.MeetingImport.Lib.Models.Api.Webex
{
    /// <summary>
    /// Values fixed by the Webex XML API.
    /// </summary>
    public static class WebexConstants
    {
        /// <summary>
        /// The Webex time zone id of GMT; times in this zone are UTC.
        /// </summary>
        public const string UtcTimezoneId = "20";

        /// <summary>
        /// How the XML API writes and reads times.
        /// </summary>
        public const string DateTimeFormat = "MM/dd/yyyy HH:mm:ss";
    }
}
