namespace Talmevel.MeetingImport.Lib.Models
{
    /// <summary>
    /// Zoom identity of a participant. ZoomAccountLocated is set only inside this assembly.
    /// </summary>
    public class ZoomParticipantInfo
    {
        // Participants email
        public string ZoomUserEmail { get; set; }
        // Participants UUID
        public string ZoomUserUUID { get; set; }

        // If we are able to locate a zoom account associated with the email
        public bool ZoomAccountLocated { get; internal set; }
    }
}
