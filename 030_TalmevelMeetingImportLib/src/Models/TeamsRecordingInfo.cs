/*
 * Holds the metadata of one Teams recording: title, description, host, item and drive identifiers,
 * optional start and creation times, the recording file and a channel name.
 */
using System;

namespace Talmevel.MeetingImport.Lib.Models
{
    public class TeamsRecordingInfo
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string HostEmail { get; set; }

        public string HostName { get; set; }

        public string ItemID { get; set; }

        public string DriveID { get; set; }

        public DateTime? RecordingStartedTime { get; set; }

        public DateTime? RecordingCreatedTime { get; set; }

        public RecordingFile RecordingFile { get; set; }

        public string ChannelName { get; set; }
    }
}
