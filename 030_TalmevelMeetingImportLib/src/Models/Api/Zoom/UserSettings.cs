namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    /// <summary>
    /// Zoom user settings; only the recording section is mapped here.
    /// </summary>
    public class UserSettings
    {
        /// <summary>
        /// Settings specific to the recording feature
        /// </summary>
        public RecordingSettings recording { get; set; }
    }
}
