using System;
using System.Collections.Generic;

namespace Talmevel.MeetingImport.Lib.Models
{
    /// <summary>
    /// Holds the metadata of one Webex recording: identifiers, title, description, host, scheduled
    /// meeting start, optional recording start and duration, the file, a personal-room flag and
    /// participants.
    /// </summary>
    public class WebexRecordingInfo
    {
        public string RecordingId { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string HostEmail { get; set; }

        public string HostName { get; set; }

        public string MeetingId { get; set; }

        // Scheduled start time for the meeting
        public DateTime? MeetingStartTime { get; set; }

        public DateTime? RecordingStartTime { get; set; }

        public TimeSpan? RecordingDuration { get; set; }

        public RecordingFile RecordingFile { get; set; }

        public bool? IsPersonalMeetingRoom { get; set; }

        /// <summary>
        /// Entries can come from MeetingParticipant.BuildFromWebexXmlNode, so either field of an
        /// entry may be null.
        /// </summary>
        public List<MeetingParticipant> MeetingParticipants { get; set; }
    }
}
