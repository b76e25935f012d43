namespace Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi
{
    /// <summary>
    /// Contains information about the original source of the media
    /// </summary>
    public class DriveItemSource
    {
        /// <summary>
        /// Describes the application or device that captured the media.
        /// </summary>
        public string application { get; set; }
    }
}
