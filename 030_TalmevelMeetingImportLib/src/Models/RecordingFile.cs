/*
 * Describes one downloadable recording file: its URL, name, file type, size, start and end times,
 * and an optional recording type.
 */
using System;

namespace Talmevel.MeetingImport.Lib.Models
{
    public class RecordingFile
    {
        public string DownloadUrl { get; set; }
        public string FileName { get; set; }
        public ZoomFileType Type { get; set; }
        public long FileSize { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        /// <summary>
        /// ZoomRecordingStream.ConvertZoomRecordingToStreams reads RecordingType.Value, so any file
        /// passed there must have it set.
        /// </summary>
        public ZoomRecordingType? RecordingType { get; set; }
    }
}
