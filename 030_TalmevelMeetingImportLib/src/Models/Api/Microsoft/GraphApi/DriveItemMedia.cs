namespace Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi
{
    /// <summary>
    /// driveItemMedia holds media-specific properties for a driveItem.
    /// </summary>
    public class DriveItemMedia
    {
        /// <summary>
        /// driveItemMediaSource holds information about the original source of the media.
        /// </summary>
        public DriveItemMediaSource mediaSource { get; set; }
    }
}
