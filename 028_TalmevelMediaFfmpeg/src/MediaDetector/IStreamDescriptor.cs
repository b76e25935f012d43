/*
 * Describes one stream in a media file: codec names, timing, bitrate, first frame and frame count.
 */
using System;

namespace Talmevel.Media.Ffmpeg.MediaDetector
{
    public enum StreamDescriptorType
    {
        /// <summary>
        /// Undefined is 0, so it is the default value of this enum.
        /// </summary>
        Undefined = 0,
        Video = 1,
        Audio = 2,
        Image = 3,
    }

    public interface IStreamDescriptor
    {
        int Index { get; set; }
        bool IsAudio { get; }
        bool IsVideo { get; }
        bool IsImage { get; }
        string CodecName { get; set; }
        string CodecLongName { get; set; }
        string ProfileStr { get; set; }
        string CodecType { get; set; }
        /// <summary>
        /// These values are nullable, so an unknown value is kept apart from zero.
        /// </summary>
        double? Duration { get; set; }
        double? StartTime { get; set; }
        long Bitrate { get; set; }
        FrameDescriptor FirstFrame { get; set; }
        int? NumFrames { get; set; }
    }
}
