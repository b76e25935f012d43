/*
 * Kinds of live meeting events; Unknown, listed first, is the default.
 */
namespace Talmevel.MeetingImport.Lib.Models
{
    public enum ZoomRealTimeEventType
    {
        Unknown,
        ParticipantJoined,
        ParticipantLeft,
        SharingStarted,
        SharingEnded,
        RecordingStarted
    }
}
