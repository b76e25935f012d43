using Talmevel.Common;
using Talmevel.Log.Application;
using Talmevel.Media.Common;
using Constants = Talmevel.Media.Common.Constants;
using Talmevel.Shared;
using Talmevel.Shared.Media;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Decides whether a detected media file can skip re-encoding, keyed by its container type;
    /// containers without an entry never take the fast path.
    /// </summary>
    public static class FastPathHelper
    {
        /// <summary>
        /// Filled once by the static constructor; both HLS container types share one requirements
        /// object.
        /// </summary>
        public static readonly Dictionary<ContainerType, FastPathRequirements> fastPathRequirements;

        /// <summary>
        /// Audio is matched by codec Guid and video by FourCC; a file passes only if each track it
        /// has is in these lists.
        /// </summary>
        private static FastPathRequirements HLSFastPathInfo = new FastPathRequirements(audioCodecIDs: new List<Guid>
        {
            AudioCodecTypes.MPEG_ADTS_AAC,
            AudioCodecTypes.MPEG_HEAAC,
            AudioCodecTypes.MPEG_RAW_AAC,
            AudioCodecTypes.RAW_AAC1
        }, videoCodecIDs: new List<uint>
        {
            VideoCodecTypes.AVC1,
            VideoCodecTypes.avc1,
            VideoCodecTypes.h264,
            VideoCodecTypes.H264
        }, outputType: MediaFileType.hls, extraRequirements: delegate (MediaFile m)
        {
            // Lower-cased so that an upper-case extension such as ".M4V" still matches; the
            // extension comes from Location, not from the detected container.
            string extension = Path.GetExtension(m.Location).ToLower();
            return (extension == ".m4a" || extension == ".m4v" || extension == ".panra" || extension == ".panrv") ? true : false;
        });

        static FastPathHelper()
        {
            fastPathRequirements = new Dictionary<ContainerType, FastPathRequirements>();
            // Add throws on a duplicate key, so each container type may appear only once here.
            fastPathRequirements.Add(ContainerType.HLS, HLSFastPathInfo);
            fastPathRequirements.Add(ContainerType.HLSInternal, HLSFastPathInfo);
        }

        /// <summary>
        /// Returns the fast path output type for the provided container type in
        /// the fastPathRequirements Dictionary. Returns null if fast path is not valid.
        /// </summary>
        /// <param name="mediaFile"></param>
        /// <returns></returns>
        public static MediaFileType? GetFastPathOutputType(MediaFile mediaFile)
        {
            ChkArg.IsNotNull(mediaFile, nameof(mediaFile));
            // Unknown container types give null rather than an exception, so callers must handle
            // the no-fast-path case.
            if (!fastPathRequirements.Keys.Contains(mediaFile.ContainerType))
            {
                return null;
            }
            MediaFileType outputType = fastPathRequirements[mediaFile.ContainerType].outputType;
            // An HLS output is downgraded to plain MP4 when the file is flagged HLS-incompatible,
            // so the fast path still applies but without HLS packaging.
            if (outputType == MediaFileType.hls && mediaFile.HLSIncompatible)
            {
                outputType = MediaFileType.mp4;
            }
            return outputType;
        }

        /// <summary>
        /// Checks if this mediaFile can be fast pathed. Checks requirements from fastpath REQUIREMENTS Dictionary.
        /// </summary>
        /// <param name="mediaFile">File to be checked.</param>
        /// <param name="mediaQualityLevels">Quality level requirements for processing (must not be null)</param>
        /// <param name="isPrimary">Should be set to true if media file to be processed is primary. Used to check that the quality requirements are met for the primary file</param>
        /// <returns>True if fastpath is possible, false otherwise</returns>
        public static bool CanBeFastPathed(MediaFile mediaFile, MediaQualityLevels mediaQualityLevels, bool isPrimary)
        {
            // Any failed argument or expectation check below is logged and turned into false, so a
            // malformed file simply takes the normal encode path.
            try
            {
                ChkArg.IsNotNull(mediaFile, "mediaFile");
                ChkArg.IsTrue(mediaFile.DetectionResult == DetectionResult.Success, "mediaFile.DetectionResult is not valid");
                ChkArg.IsNotNull(mediaQualityLevels, "mediaQualityLevels");

                if (!fastPathRequirements.Keys.Contains(mediaFile.ContainerType))
                {
                    return false;
                }
                FastPathRequirements requirements = fastPathRequirements[mediaFile.ContainerType];
                // Short-circuit order: codec checks run first because they raise on multi-stream
                // or unset codec files, which the catch turns into false; the extension check runs
                // last and is skipped when no delegate is set.
                return AreCodecRequirementsMet(mediaFile, requirements) &&
                        AreMediaQualityRequirementsMet(mediaFile, isPrimary, mediaQualityLevels) &&
                        (requirements.extraRequirements == null || requirements.extraRequirements(mediaFile));
            }
            catch (Exception e)
            {
                ApplicationLogger.Log(EventDefinition.EncoderTask_InvalidFastPathCheck, e);
            }
            return false;
        }

        /// <summary>
        /// Checks whether every MediaFile in a list can be fastpathed.
        /// </summary>
        /// <param name="mediaFiles"></param>
        /// <returns></returns>
        public static bool CanBeFastPathed(IEnumerable<MediaFile> mediaFiles, MediaQualityLevels mediaQualityLevels, bool arePrimaries)
        {
            // An empty sequence returns true; the first failing file stops the scan.
            foreach (MediaFile mediaFile in mediaFiles)
            {
                if (!CanBeFastPathed(mediaFile, mediaQualityLevels, arePrimaries))
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Checks if the mediaFile input codecs are in the accepted codecs list.
        /// </summary>
        /// <param name="mediaFile">Media file to be checked</param>
        /// <param name="requirements">Struct with fast path requirements</param>
        /// <returns></returns>
        public static bool AreCodecRequirementsMet(MediaFile mediaFile, FastPathRequirements requirements)
        {
            // Throws when the file has neither audio nor video, so a file with no tracks is never
            // treated as meeting the codec requirements.
            ChkArg.IsTrue(mediaFile.HasVideo || mediaFile.HasAudio, "Input MediaFile object has no audio or video tracks.");

            if (mediaFile.HasAudio)
            {
                // Only single-stream files are accepted; more than one audio stream throws instead
                // of returning false.
                ChkExpect.IsTrue(mediaFile.AudioContents.Count == 1, "Multiple audio streams in single file are not supported.");
                ChkExpect.IsTrue(mediaFile.AudioContents.First().AudioCodecID != null, "AudioCodecID is not set for input MediaFile object.");
                // Value is safe here because the previous check throws on a null codec ID.
                if (!requirements.audioCodecIDs.Contains(mediaFile.AudioContents.First().AudioCodecID.Value))
                {
                    return false;
                };
            }

            if (mediaFile.HasVideo)
            {
                ChkExpect.IsTrue(mediaFile.VideoContents.Count == 1, "Multiple video streams in single file are not supported.");
                ChkExpect.IsTrue(mediaFile.VideoContents.First().VideoCodecFourCC != null, "VideoCodecFourCC is not set for input MediaFile object.");
                if (!requirements.videoCodecIDs.Contains(mediaFile.VideoContents.First().VideoCodecFourCC.Value))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks if the quality level requirements specified in MediaQualityLevels are met for fast path.
        /// </summary>
        /// <param name="mediaFile">Media file to be checked.</param>
        /// <param name="isPrimary">Should be set to true if media file to be processed is primary. Used to check that the quality requirements are met for the primary file</param>
        /// <param name="mediaQualityLevels">Quality level requirements for processing</param>
        /// <returns>True if media quality levels are met, false otherwise</returns>
        public static bool AreMediaQualityRequirementsMet(MediaFile mediaFile, bool isPrimary, MediaQualityLevels mediaQualityLevels)
        {
            // Each track passes when it is absent; a present track with missing stats stays
            // failed.
            bool audioMLPassed = false;
            bool videoMLPassed = false;
            AudioFileContent audioStats = null;
            if (mediaFile.AudioContents != null
                && mediaFile.AudioContents.Count > 0)
            {
                audioStats = mediaFile.AudioContents[0];
            }
            double? audioBitrateAdjusted = GetAdjustedBitrate(audioStats);

            VideoFileContent videoStats = null;
            if (mediaFile.VideoContents != null
                && mediaFile.VideoContents.Count > 0)
            {
                videoStats = mediaFile.VideoContents[0];
            }
            double? videoBitrateAdjusted = GetAdjustedBitrate(videoStats);

            if (videoStats == null)
            {
                videoMLPassed = true;
            }
            else if (videoStats.Width != null &&
                    videoStats.Height != null &&
                    videoBitrateAdjusted != null &&
                    videoStats.VideoCodecFourCC != null)
            {
                // Pixel count, e.g. 1920 x 1080 = 2,073,600, compared against the max-pixels
                // limit.
                int videoResolution = (int)videoStats.Width * (int)videoStats.Height;
                int videoMaxPixels = 0;
                int videoMaxBPS = 0;
                double videoMaxFramerate = 0.0f;
                double videoMinFramerate = 0.0f;
                if (isPrimary)
                {
                    videoMaxPixels = mediaQualityLevels.PrimaryVideoMaxPixels;
                    // The bitrate limit gets 25% headroom, e.g. a 2,000,000 bps limit accepts up
                    // to 2,500,000 bps.
                    videoMaxBPS = Convert.ToInt32(mediaQualityLevels.PrimaryVideoMaxBPS * 1.25);
                    videoMaxFramerate = mediaQualityLevels.PrimaryVideoMaxFramerate * 1.1; // 10% extra wiggleroom
                    videoMinFramerate = mediaQualityLevels.PrimaryVideoMinFramerate;
                }
                else
                {
                    videoMaxPixels = mediaQualityLevels.SecondaryVideoMaxPixels;
                    videoMaxBPS = Convert.ToInt32(mediaQualityLevels.SecondaryVideoMaxBPS * 1.25);
                    videoMaxFramerate = mediaQualityLevels.SecondaryVideoMaxFramerate * 1.1; // 10% extra wiggleroom
                    videoMinFramerate = mediaQualityLevels.SecondaryVideoMinFramerate;
                }

                // A limit of zero means no limit for that dimension; a null Framerate makes a
                // comparison false unless its limit is zero.
                if ((videoMaxBPS == 0 || videoMaxBPS >= videoBitrateAdjusted)
                        && (videoMinFramerate == 0 || videoMinFramerate <= videoStats.Framerate)
                        && (videoMaxFramerate == 0 || videoMaxFramerate >= videoStats.Framerate)
                        && (videoMaxPixels == 0 || videoMaxPixels >= videoResolution)
                        )
                {
                    videoMLPassed = true;
                }
            }

            if (audioStats == null)
            {
                audioMLPassed = true;
            }
            else if (audioBitrateAdjusted != null)
            {
                // Same 25% headroom as video; a zero limit disables the audio bitrate check.
                double audioMaxBPS = mediaQualityLevels.AudioMaxBPS * 1.25;
                if (audioMaxBPS == 0 || audioMaxBPS >= audioBitrateAdjusted)
                {
                    audioMLPassed = true;
                }
            }
            return audioMLPassed && videoMLPassed;
        }

        /// <summary>
        /// Returns null for a missing track or unknown bitrate; short clips have their bitrate
        /// scaled down in proportion to duration.
        /// </summary>
        internal static double? GetAdjustedBitrate(MediaFileContent mfc)
        {
            double? bitrateAdjusted = null;
            if (mfc != null)
            {
                if (mfc.Bitrate != null)
                {
                    bitrateAdjusted = (double)mfc.Bitrate;
                    // Zero or negative durations and clips at least as long as the minimum window
                    // keep the raw bitrate.
                    if (mfc.Duration > TimeSpan.Zero && mfc.Duration < Constants.MinTimeWindowForFastpathBitrate)
                    {
                        // Calculate what the min-window-bitrate would be if we assumed all of the video
                        // had a uniformly distributed bitrate in-line with the beginning of the file. 
                        // There could be trailing black bitrate in the file that would pull the bitrate way down
                        // but that part doesn't matter. You don't want long trailing black to cause this file to not
                        // fastpath because the bitrate is too low.
                        var adjustmentRatio = mfc.Duration.TotalSeconds / Constants.MinTimeWindowForFastpathBitrate.TotalSeconds;
                        // Example: a 10 s clip at 3,000,000 bps with a 30 s window becomes
                        // 3,000,000 x 10 / 30 = 1,000,000 bps.
                        bitrateAdjusted *= adjustmentRatio;
                    }
                }
            }
            return bitrateAdjusted;
        }
    }

    // Should only be used in FastPathHelper's fastPathRequirements Dictionary
    public sealed class FastPathRequirements
    {
        /// <summary>
        /// Internal fields, set only through the constructor; extraRequirements may be null,
        /// meaning no extra check.
        /// </summary>
        internal readonly IEnumerable<Guid> audioCodecIDs;
        internal readonly IEnumerable<uint> videoCodecIDs;
        internal readonly MediaFileType outputType;
        internal Func<MediaFile, bool> extraRequirements = null;

        internal FastPathRequirements(IEnumerable<Guid> audioCodecIDs, IEnumerable<uint> videoCodecIDs, MediaFileType outputType, Func<MediaFile, bool> extraRequirements = null)
        {
            this.audioCodecIDs = audioCodecIDs;
            this.videoCodecIDs = videoCodecIDs;
            this.outputType = outputType;
            this.extraRequirements = extraRequirements;
        }
    }
}
