namespace Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi
{
    /// <summary>
    /// Contains information about the source of the media.
    /// Read-only
    /// </summary>
    public class DriveItemMediaSource
    {
        /// <summary>
        /// Describes the application or device that captured the media.
        /// Read-only
        /// </summary>
        public string contentCategory { get; set; }
    }
}
