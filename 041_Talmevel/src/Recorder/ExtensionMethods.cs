/*
 * Copies a recorder Stream's type, tag, public ID, broadcast flag, media file type and start time
 * into a new StreamInfo; no other stream fields carry over.
 */
using Talmevel.Recorder.RecorderService;

namespace Talmevel.Recorder
{
    public static class ExtensionMethods
    {
        public static StreamInfo GetStreamInfo(this Stream stream)
        {
            return new StreamInfo
            {
                StreamType = stream.Type,
                Tag = stream.Tag,
                PublicID = stream.PublicID,
                IsBroadcast = stream.IsBroadcast,
                MediaFileType = stream.MediaFileType,
                StartTime = stream.StartTime
            };
        }
    }
}
