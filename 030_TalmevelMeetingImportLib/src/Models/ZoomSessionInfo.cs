using Talmevel.MeetingImport.Lib.Models.Api.Zoom;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talmevel.MeetingImport.Lib.Models
{
    /// <summary>
    /// Metadata and file lists for one Zoom meeting instance. Setters marked internal can be set
    /// only inside this assembly.
    /// </summary>
    public class ZoomSessionInfo
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string HostEmail { get; set; }
        public string HostName { get; internal set; }
        public string HostId { get; set; }
        public long MeetingId { get; internal set; }
        public string RecordingId { get; internal set; }
        public DateTime SessionStartTime { get; set; }
        public DateTime RecordingStartTime { get; internal set; }
        public TimeSpan RecordingDuration { get; internal set; }

        public List<RecordingFile> RecordingFiles { get; set; }
        public List<RecordingFile> ChatFiles { get; set; }
        public List<RecordingFile> TranscriptionFiles { get; set; }
        public List<RecordingFile> TimelineFiles { get; set; }

        // Dictionary for the users where Key = ZoomUserName and Value = the participant's info
        public Dictionary<String, ZoomParticipantInfo> UserNameToEmailDictionary { get; set; }

        // Participants names associated with this meeting instance
        public List<string> ParticipantNames { get; set; }
        
        // Indicates the meeting type of the given session
        public ZoomMeetingType Type { get; internal set; }

        // Content from QA
        public List<ZoomChatMessage> QAList { get; internal set; }
    }
}
