using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Talmevel.Common;
using Talmevel.Common.Media;
using Talmevel.Media.Common.Hls;
using Talmevel.Media.Ffmpeg.MediaDetector;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.Media.Ffmpeg.Hls
{
    /// <summary>
    /// Measures the bandwidth of HLS output with ffprobe (the media engine's IHlsProbe): the peak bitrate of a variant's
    /// segments, and the peak bitrate an iPhone would see for a variant cut from given sources.
    /// </summary>
    public class HlsProbe : IHlsProbe
    {
        public FfmpegConfig FfmpegConfig { get; }

        private FfprobeUtil FfprobeUtil { get; }

        public HlsProbe(FfmpegConfig ffmpegConfig)
        {
            FfmpegConfig = ffmpegConfig;
            FfprobeUtil = new FfprobeUtil(ffmpegConfig);
        }

        /// <summary>
        /// realBitrate: the highest bits per second over a run of consecutive segments lasting at least minDuration (all
        /// of them when the playlist is shorter). calibration: the segments' bytes over the bytes of the media packets they
        /// carry, the container's overhead, which turns a packet-based estimate into a segment-based one.
        /// </summary>
        public (double realBitrate, double calibration) MeasureBandwidth(VariantPlaylist variantPlaylist, string folder, double minDuration, CancellationToken cancellationToken)
        {
            ChkArg.IsNotNull(variantPlaylist, nameof(variantPlaylist));
            ChkArg.IsNotNullOrEmpty(variantPlaylist.Segments, nameof(variantPlaylist.Segments));

            var segments = variantPlaylist.Segments;
            var lengths = segments.Select(s => variantPlaylist.SegmentLength(s, folder)).ToList();

            double realBitrate = 0;
            for (int first = 0; first < segments.Count; first++)
            {
                long bytes = 0;
                double duration = 0;
                int last = first;
                for (; last < segments.Count && duration < minDuration; last++)
                {
                    bytes += lengths[last];
                    duration += segments[last].Duration;
                }
                if (duration > 0)
                {
                    realBitrate = Math.Max(realBitrate, 8.0 * bytes / duration);
                }
                if (last == segments.Count)
                {
                    break;
                }
            }

            long packetBytes = 0;
            foreach (var file in segments.Select(s => s.Uri).Distinct())
            {
                cancellationToken.ThrowIfCancellationRequested();
                packetBytes += ReadPackets(Path.Combine(folder, file), null).Sum(p => (long)p.NumBytes);
            }
            var calibration = packetBytes > 0 ? (double)lengths.Sum() / packetBytes : 1.0;

            return (realBitrate, calibration);
        }

        /// <summary>
        /// The highest bits per second of the sources' first audio and video streams over the segments (of
        /// segmentDurationRequested seconds) a variant cut from them would have, counting media packets only.
        /// </summary>
        public double MeasureBandwidthForIPhone(
            CancellationToken cancellationToken,
            float segmentDurationRequested,
            MediaFile audioFile,
            MediaFile videoFile,
            IProgressNodeBuilder progressNode)
        {
            ChkArg.IsTrue(segmentDurationRequested > 0, "{0} must be positive.", nameof(segmentDurationRequested));
            ChkArg.IsTrue(audioFile != null || videoFile != null, "An audio or a video file is needed.");

            var tracker = progressNode?.CreateTracker(1);
            var packets = new List<BasicPacketInfoStruct>();
            if (audioFile != null)
            {
                packets.AddRange(ReadPackets(audioFile.Location, "audio"));
            }
            cancellationToken.ThrowIfCancellationRequested();
            if (videoFile != null)
            {
                packets.AddRange(ReadPackets(videoFile.Location, "video"));
            }
            tracker?.MarkAsComplete();

            if (packets.Count == 0)
            {
                return 0;
            }

            var start = packets.Min(p => p.Time);
            var span = packets.Max(p => p.Time) - start;
            if (span < segmentDurationRequested)
            {
                return 8.0 * packets.Sum(p => (long)p.NumBytes) / Math.Max(span, 0.001);
            }
            return packets
                .GroupBy(p => (int)((p.Time - start) / segmentDurationRequested))
                .Max(segment => 8.0 * segment.Sum(p => (long)p.NumBytes) / segmentDurationRequested);
        }

        /// <summary>
        /// The size and presentation time of each packet of a file (of its first stream of codecType, when one is named).
        /// </summary>
        private List<BasicPacketInfoStruct> ReadPackets(string file, string codecType)
        {
            var packets = new ShowPackets(FfprobeUtil).Execute(file);
            int? stream = packets.Where(p => p.CodecType == codecType).Min(p => (int?)p.StreamIndex);
            return packets.Where(p => codecType == null || p.StreamIndex == stream)
                .Select(p => new BasicPacketInfoStruct((int)p.PacketSizeInBytes, p.PacketPtsSeconds)).ToList();
        }
    }
}
