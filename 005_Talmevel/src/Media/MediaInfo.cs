using System;
using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Shared.Media
{
    /// <summary>
    /// The tracks a media detector found in one or more files. Times are in 100 ns units.
    /// </summary>
    public class MediaInfo
    {
        public List<VideoTrackInfo> VideoTrackInfoList { get; } = new List<VideoTrackInfo>();

        public List<AudioTrackInfo> AudioTrackInfoList { get; } = new List<AudioTrackInfo>();

        /// <summary>
        /// Tracks that are neither audio nor video (e.g. script or data streams).
        /// </summary>
        public List<MediaTrackInfo> NonAVTrackInfoList { get; } = new List<MediaTrackInfo>();

        public bool HasAudio()
        {
            return AudioTrackInfoList.Count > 0;
        }

        public bool HasVideo()
        {
            return VideoTrackInfoList.Count > 0;
        }

        /// <summary>
        /// Duration of the shortest audio or video track; null when there is none.
        /// </summary>
        public long? GetShortestTrackDuration()
        {
            var durations = AudioTrackInfoList.Select(t => t.Duration).Concat(VideoTrackInfoList.Select(t => t.Duration)).ToList();
            return durations.Count == 0 ? (long?)null : durations.Min();
        }
    }

    /// <summary>
    /// What a detector reports of any track: timing, sample counts and the irregularities it met.
    /// </summary>
    public class MediaTrackInfo
    {
        public Guid MediaSubtype { get; set; }

        /// <summary>
        /// The codec's FOURCC (BITMAPINFOHEADER.biCompression for video).
        /// </summary>
        public uint FourCC { get; set; }

        public double Bitrate { get; set; }

        public long StartTime { get; set; }

        public long Duration { get; set; }

        public long SampleCount { get; set; }

        public double AverageSampleRate { get; set; }

        public long DiscontinuityCount { get; set; }

        public long InvalidFrameCount { get; set; }

        public long OverlappingFrameCount { get; set; }
    }

    public class AudioTrackInfo : MediaTrackInfo
    {
        public uint Channels { get; set; }

        /// <summary>
        /// Sampling frequency in Hz.
        /// </summary>
        public uint Frequency { get; set; }
    }

    public class VideoTrackInfo : MediaTrackInfo
    {
        public uint FrameWidth { get; set; }

        public uint FrameHeight { get; set; }

        public uint PixelAspectRatioX { get; set; }

        public uint PixelAspectRatioY { get; set; }
    }
}
