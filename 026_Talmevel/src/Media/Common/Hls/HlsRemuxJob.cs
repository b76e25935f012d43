/*
 * Turns a list of probed media files into an HLS remux plan: ForMixedHlsRemux checks the inputs,
 * makes one variant per video file (or a single audio-only variant), and gives each a
 * bandwidth-named subfolder and a master playlist entry. Each HlsStreamVariantRemuxInfo pairs the
 * per-variant remux job with the master playlist line that describes it. CreateMasterPlaylist
 * later collects those lines in variant order. EstimateBandwidthsForIPhone starts one estimation
 * task per variant and returns them without waiting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Media.MediaDetection;
using Talmevel.Shared.Locations;
using Talmevel.Shared.Media;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

// This warning comes up because we use fields which will be serialized.
// Do not warn on this type of public member, we'll be serializing it.
#pragma warning disable CA2227 // Change '...' to be read-only by removing the property setter

namespace Talmevel.Media.Common.Hls
{
    /// <summary>
    /// HlsStreamVariantRemuxInfo
    /// </summary>
    public class HlsStreamVariantRemuxInfo
    {
        /// <summary>
        /// HlsStreamVariantRemuxJob
        /// </summary>
        public HlsStreamVariantRemuxJob Job;

        /// <summary>
        /// MasterPlaylistStreamVariant
        /// </summary>
        public MasterPlaylistStreamVariant MasterPlaylistInfo;

        /// <summary>
        /// OK for JsonSerializer
        /// </summary>
        public HlsStreamVariantRemuxInfo()
        {
        }

        /// <summary>
        /// Pairs the per-variant remux work with the master playlist entry that advertises it.
        /// </summary>
        public HlsStreamVariantRemuxInfo(
            HlsStreamVariantRemuxJob job,
            MasterPlaylistStreamVariant masterPlaylistInfo)
        {
            this.Job = job;
            this.MasterPlaylistInfo = masterPlaylistInfo;
        }
    }

    /// <summary>
    /// Public fields hold the folder, master playlist name and variant list; ForMixedHlsRemux fills
    /// them, and the other methods read Variants.
    /// </summary>
    public class HlsRemuxJob
    {
        /// <summary>
        /// Create a remux job to convert input files to HLS.
        /// </summary>
        public static HlsRemuxJob ForMixedHlsRemux(
            IReadOnlyList<MediaFile> inputFiles,
            bool omitAudio,
            string destFolder)
        {
            ChkArg.IsNotNull(inputFiles, nameof(inputFiles));

            // Every input must exist on disk before any codec or count check runs.
            inputFiles.ForEach(a => ChkExpect.FileExists(a.Location));

            // With omitAudio the audio list is empty, so no variant gets an AudioFile and video
            // variants advertise only the AVC codec.
            var inputAudioFiles = omitAudio ? new List<MediaFile>() : inputFiles.Where(a => a.HasAudio).ToList();
            var inputVideoFiles = inputFiles.Where(a => a.HasVideo).ToList();

            // A file with both audio and video is counted in both lists, so this allows at most
            // one audio source shared by every video variant.
            ChkExpect.IsTrue(inputAudioFiles.Count < 2, "Expected 0 or 1 audio files, found {0}.", inputAudioFiles.Count);
            ChkArg.IsTrue(inputAudioFiles.Any() || inputVideoFiles.Any(),
                "Remux sources must have at least one audio or video file, found {0} audio files and {1} video files.",
                inputAudioFiles.Count(),
                inputVideoFiles.Count());
            // A null AudioContents also fails here, because null?.Count compares unequal to 1.
            ChkArg.IsFalse(inputAudioFiles.Any(a => a.AudioContents?.Count != 1), "At least audio file was missing contents or had multiple contents");
            ChkArg.IsTrue(
                inputAudioFiles.All(f =>
                    f.AudioContents.All(ac =>
                        AudioCodecTypes.AACCodecGuids.Contains((Guid)ac.AudioCodecID))),
                "A source file did not have an acceptable audio codec");
            ChkArg.IsFalse(inputVideoFiles.Any(a => a.VideoContents?.Count != 1), "At least 1 video file was missing contents or had multiple contents");
            ChkArg.IsTrue(
                inputVideoFiles.All(f =>
                    f.VideoContents.All(vc =>
                        VideoCodecTypes.H264CodecFourCCs.Contains((uint)vc.VideoCodecFourCC))),
                "A source file did not have an acceptable video codec");

            // The codecs attribute is built from these constants, not from each file's actual
            // profile or level.
            const AudioCodec audioCodec = AudioCodec.AACLC;
            const H264Level h264Level = H264Level.L4_2;
            const H264Profile h264Profile = H264Profile.Main;

            var job = new HlsRemuxJob {
                MasterPlaylistFilename = FileLocations.HlsMasterManifestFilename,
                OutputFolder = destFolder,
                Variants = new List<HlsStreamVariantRemuxInfo>()
            };

            if (inputVideoFiles.Any()) {
                // Highest video bitrate first, so the master playlist lists variants in descending
                // order and the dedupe below keeps the first of equal bandwidths.
                foreach (var videoFile in inputVideoFiles.OrderByDescending(vf => vf.VideoContents[0].Bitrate)) {
                    var mediaVariant = new HlsStreamVariantRemuxInfo {
                        Job = new HlsStreamVariantRemuxJob(),
                        MasterPlaylistInfo = new MasterPlaylistStreamVariant {
                            AverageBandwidth = 0,
                            Bandwidth = 0
                        }
                    };

                    // A missing bitrate becomes 0, so such a variant's bandwidth is just the audio
                    // bitrate or 0.
                    int videoBitrate = (int)videoFile.VideoContents[0].Bitrate.GetValueOrDefault();
                    mediaVariant.MasterPlaylistInfo.AverageBandwidth += videoBitrate;
                    mediaVariant.MasterPlaylistInfo.Bandwidth += videoBitrate;
                    mediaVariant.MasterPlaylistInfo.Resolution = new Numerics.Int2.Size(
                        videoFile.VideoContents[0].Width.GetValueOrDefault(),
                        videoFile.VideoContents[0].Height.GetValueOrDefault());
                    mediaVariant.Job.VideoFile = videoFile.Location;

                    // The single audio file is attached to every video variant, and its bitrate is
                    // added to each one, e.g. 2,000,000 video + 128,000 audio gives 2,128,000.
                    if (inputAudioFiles.Any()) {
                        int audioBitrate = (int)inputAudioFiles.First().AudioContents[0].Bitrate.GetValueOrDefault();
                        mediaVariant.MasterPlaylistInfo.AverageBandwidth += audioBitrate;
                        mediaVariant.MasterPlaylistInfo.Bandwidth += audioBitrate;
                        mediaVariant.Job.AudioFile = inputAudioFiles.First().Location;
                        mediaVariant.MasterPlaylistInfo.Codecs = string.Format(
                            "{0},{1}",
                            HlsUtil.AvcCodecString(h264Profile, h264Level),
                            HlsUtil.AudioCodecString(audioCodec));
                    }
                    else {
                        mediaVariant.MasterPlaylistInfo.Codecs = HlsUtil.AvcCodecString(h264Profile, h264Level);
                    }

                    job.Variants.Add(mediaVariant);
                }
            }
            else {
                // Audio only.
                ChkExpect.IsTrue(inputAudioFiles.Any(), "At least one audio and one video file must be provided.");
                // With no video, exactly one audio-only variant is made from the first (and only)
                // audio file.
                var av = new HlsStreamVariantRemuxInfo {
                    Job = new HlsStreamVariantRemuxJob(),
                    MasterPlaylistInfo = new MasterPlaylistStreamVariant()
                };

                av.MasterPlaylistInfo.AverageBandwidth = (int)(inputAudioFiles.First().AudioContents[0].Bitrate.GetValueOrDefault());
                av.MasterPlaylistInfo.Bandwidth = (int)(inputAudioFiles.First().AudioContents[0].Bitrate.GetValueOrDefault());
                av.MasterPlaylistInfo.Codecs = HlsUtil.AudioCodecString(audioCodec);
                av.Job.AudioFile = inputAudioFiles.First().Location;

                job.Variants.Add(av);
            }

            // The bandwidth string is used as folder name and URI, so two variants with the same
            // total bandwidth would collide; only the first one is kept.
            HashSet<string> encounteredKeys = new HashSet<string>();
            for (int i = 0; i < job.Variants.Count; i++) {
                var variant = job.Variants[i];
                // Rounds the configured duration to whole seconds: 5.6 s becomes 6, 5.4 s becomes
                // 5.
                variant.Job.SegmentDuration =
                    (uint)(Talmevel.Settings.SettingsProvider<Talmevel.Media.Properties.Settings>.Default.HlsSegmentDuration.TotalSeconds + 0.5); // Nearest int. The 0.5 is there to ensure rounding instead of truncation.

                // Both branches above set AverageBandwidth, so Bandwidth is only the fallback when
                // it is null.
                int bandwidthForUri = variant.MasterPlaylistInfo.AverageBandwidth ?? variant.MasterPlaylistInfo.Bandwidth; // Average bandwidth is nullable so we don't serialize it to XML.
                string bandwidthKey = bandwidthForUri.ToString();
                if (encounteredKeys.Contains(bandwidthKey)) {
                    // Removing shifts the next variant into index i, so i is stepped back to
                    // revisit it; e.g. two variants of 1,500,000 leave just the first.
                    job.Variants.RemoveAt(i);
                    i--;
                    continue;
                } else {
                    encounteredKeys.Add(bandwidthKey);
                }

                // Each variant writes to its own subfolder, e.g. OutputFolder/2128000.
                variant.Job.OutputFolder = Path.Combine(job.OutputFolder, bandwidthKey);
                variant.Job.PlaylistFilename = FileLocations.HlsVariantPlaylistFilename;

                variant.MasterPlaylistInfo.ClosedCaptions = MasterPlaylistStreamVariant.ClosedCaptionsValueNone;
                variant.MasterPlaylistInfo.ProgramId = 1;
                // The URI is relative to the master playlist, pointing into that same bandwidth
                // subfolder.
                variant.MasterPlaylistInfo.Uri = bandwidthKey + "/" + FileLocations.HlsVariantPlaylistFilename;
            }

            return job;
        }

        /// <summary>
        /// ForMixedHlsRemux sets the same value again; this initializer covers instances made by a
        /// serializer or directly.
        /// </summary>
        public string MasterPlaylistFilename = FileLocations.HlsMasterManifestFilename;

        public string OutputFolder;

        public List<HlsStreamVariantRemuxInfo> Variants;

        /// <summary>
        /// Combines information from variants into a MasterPlaylist.
        /// </summary>
        public MasterPlaylist CreateMasterPlaylist()
        {
            // Entries follow Variants order, which after the factory is descending video bitrate.
            return new MasterPlaylist {
                Variants = Variants.Select(a => a.MasterPlaylistInfo).ToList()
            };
        }

        /// <summary>
        /// Estimate the bandwidth usage for each variant.
        /// </summary>
        public Task<double>[] EstimateBandwidthsForIPhone(
            IHlsProbe hlsProbe,
            CancellationToken cancellationToken,
            MediaFileRegistry mediaFileRegistry,
            IProgressNodeBuilder progressNode)
        {
            // Variants must be set before estimating; every Job is also checked inside the loop.
            ChkExpect.IsNotNull(this.Variants, "this.{0}", nameof(this.Variants));

            var bandwidthEstimationTasks = new Task<double>[this.Variants.Count];

            for (int i = 0; i < bandwidthEstimationTasks.Length; i++) {
                var variantRemuxInfo = this.Variants[i];
                // A null variant or job throws here, after tasks for earlier variants have already
                // started.
                ChkExpect.IsNotNull(variantRemuxInfo?.Job, "{0}.{1}", nameof(variantRemuxInfo), nameof(variantRemuxInfo.Job));
                // The lambda captures the loop-local variantRemuxInfo, not i, so each task works
                // on its own variant; progress gets a child node per task when a builder is given.
                bandwidthEstimationTasks[i] = Task.Run(() =>
                    variantRemuxInfo.Job.EstimateBandwidthsForIPhone(hlsProbe, cancellationToken, mediaFileRegistry, progressNode?.CreateNode(1)));
            }

            // Tasks are returned unawaited, so the caller must await them to get the estimates or
            // see failures and cancellation.
            return bandwidthEstimationTasks;
        }
    }
}
