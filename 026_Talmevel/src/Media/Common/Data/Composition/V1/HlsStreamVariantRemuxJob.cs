/*
 * Describes one HLS variant remux job as a record of audio and video input names, an output
 * folder, a playlist name and segment settings, and asks an HLS probe to estimate iPhone bandwidth
 * for it. The input names are looked up in a MediaFileRegistry before the probe is called, and
 * ToJson serializes the public fields, Version included.
 */
using Newtonsoft.Json;
using Talmevel.Common;
using Talmevel.Media.Common.Hls;
using Talmevel.Media.MediaDetection;
using Talmevel.Shared.Locations;
using Talmevel.Shared.Media.ProgressTracking;
using System.Threading;

namespace Talmevel.Media.Common.Data.Composition.V1
{
    public class HlsStreamVariantRemuxJob
    {
        public static readonly string CurrentSchemaVersion = "1.0.0";

        public string AudioFile = null;
        public string OutputFolder = null;
        public string VideoFile = null;
        public string Version = CurrentSchemaVersion;
        public uint SegmentDuration = 9;
        public string PlaylistFilename = FileLocations.HlsVariantPlaylistFilename;
        public string SegmentFilename = "%05d.ts";

        /// <summary>
        /// A null AudioFile or VideoFile skips its lookup and passes null to the probe, so a job
        /// may carry only one stream; only the probe and registry are null-checked.
        /// </summary>
        public double EstimateBandwidthsForIPhone(IHlsProbe hlsProbe, CancellationToken cancellationToken, MediaFileRegistry mediaFileRegistry, IProgressNodeBuilder progressNode)
        {
            ChkArg.IsNotNull(hlsProbe, "hlsProbe");
            ChkArg.IsNotNull(mediaFileRegistry, "mediaFileRegistry");

            var audioMediaFile = AudioFile == null ? null : mediaFileRegistry.Find(AudioFile);
            var videoMediaFile = VideoFile == null ? null : mediaFileRegistry.Find(VideoFile);

            return hlsProbe.MeasureBandwidthForIPhone(cancellationToken, SegmentDuration, audioMediaFile, videoMediaFile, progressNode);
        }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
