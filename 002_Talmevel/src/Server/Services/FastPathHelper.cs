/*
 * Decides whether an input media file can be carried into a fixed output type with limited
 * transcoding, and which output type that would be. The static constructor builds a table, once,
 * that maps container types to a FastPathRequirements record; MP4 and RAWSAMPLE share one record
 * that targets HLS. CanBeFastPathed looks up the record for the file's container and requires the
 * codec checks, the quality limits and the record's extra predicate all to pass. Any exception is
 * logged and yields false. The list overload also demands a single container type across all
 * files.
 */
using Talmevel.Shared.Media;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Shared;
using Talmevel.LoggerLib;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Check if inputMediaFile can be fast path
    /// Fast path allows PCS take inputMediaFile and produce specific outputMediaFile by making limited or no change on it during transcoding flow.
    /// FastPathHelper is FastPath supporting list for each container type.
    /// </summary>
    public static class FastPathHelper
    {
        /// <summary>
        /// A container missing from this table can never be fast-pathed and has no fast-path output
        /// type.
        /// </summary>
        public static readonly Dictionary<ContainerType, FastPathRequirements> fastPathRequirements;

        /// <summary>
        /// Both table entries point to this one instance, so changing its criteria affects MP4 and
        /// RAWSAMPLE together.
        /// </summary>
        static FastPathRequirements HLSFastPathInfo;

        static FastPathHelper()
        {
            // The video list holds the AVC and H.264 FourCCs in both letter cases because
            // List.Contains compares the uint values exactly.
            HLSFastPathInfo = new FastPathRequirements(
                   audioCodecIDs: new List<Guid>{
                    AudioCodecTypes.MPEG_ADTS_AAC,
                    AudioCodecTypes.MPEG_HEAAC,
                    AudioCodecTypes.MPEG_RAW_AAC,
                    AudioCodecTypes.RAW_AAC1
                   },
                   videoCodecIDs: new List<uint>{ VideoCodecTypes.AVC1, VideoCodecTypes.avc1, VideoCodecTypes.h264, VideoCodecTypes.H264 },
                   outputType: MediaFileType.hls,
                   extraRequirements: (MediaFile m) =>
                   {
                       // See PRD-11975 - concern regarding fast pathing .aac input
                       // need to ensure MP4 container
                       string fileExt = Win32.GetFileExtension(m.Location).ToLower();
                       // The extension is lowercased first, so "clip.M4V" gives ".m4v" and passes.
                       // A name ending in ".aac" is rejected even when its codec is in the audio
                       // list.
                       if (fileExt != ".m4a" && fileExt != ".m4v" && fileExt != ".panra" && fileExt != ".panrv")
                       {
                           return false;
                       }

                       return true;
                   });

            fastPathRequirements = new Dictionary<ContainerType, FastPathRequirements>
            {
                { ContainerType.MP4, HLSFastPathInfo },
                { ContainerType.RAWSAMPLE, HLSFastPathInfo },
            };
        }

        public static MediaFileType? GetFastPathOutputType(MediaFile mediaFile)
        {
            // Only the container type is consulted here, so a non-null result does not mean the
            // file passes CanBeFastPathed.
            ChkArg.IsNotNull(mediaFile, nameof(mediaFile));

            if (!fastPathRequirements.Keys.Contains(mediaFile.ContainerType))
            {
                return null;
            }

            return fastPathRequirements[mediaFile.ContainerType].outputType;
        }

        public static bool CanBeFastPathed(MediaFile mediaFile, MediaQualityLevels mediaQualityLevels, bool isPrimary)
        {
            // Any exception thrown inside these checks is caught below, logged and turned into
            // false, so the caller gets a plain yes or no.
            try
            {
                ChkArg.IsNotNull(mediaFile, nameof(mediaFile));
                ChkArg.IsTrue(mediaFile.DetectionResult == DetectionResult.Valid, "mediaFile.DetectionResult is not valid");
                ChkArg.IsNotNull(mediaQualityLevels, nameof(mediaQualityLevels));

                if (!fastPathRequirements.Keys.Contains(mediaFile.ContainerType))
                {
                    return false;
                }

                FastPathRequirements requirements = fastPathRequirements[mediaFile.ContainerType];

                // The checks short-circuit in order: quality limits are read only after the codecs
                // match. The extra predicate runs last and is skipped when the record has none.
                return AreCodecRequirementsMet(mediaFile, requirements) &&
                        AreMediaQualityRequirementsMet(mediaFile, isPrimary, mediaQualityLevels) &&
                        (requirements.extraRequirements == null || requirements.extraRequirements(mediaFile));
            }
            catch (Exception exception)
            {
                Logger.Log(EventDefinition.EncoderTask_InvalidFastPathCheck, exception);
                return false;
            }
        }

        /// <summary>
        /// Checks to see if all mediaFiles can be fastpathed.
        /// Note - in addition to each mediaFile stream satisfying fastpath criteria, all streams
        /// must have the same type (ie all MP4s, or all FLV's etc.)
        /// </summary>
        public static bool CanBeFastPathed(IEnumerable<MediaFile> mediaFiles, MediaQualityLevels mediaQualityLevels, bool arePrimaries)
        {
            // The first file fixes the container type and every later file must match it. The flag
            // makes the first iteration take the assigning branch, so the Other default is never
            // compared. An empty sequence returns true.
            bool containerTypeIsInvalid = true;
            ContainerType mediaFileType = ContainerType.Other;

            foreach (MediaFile mediaFile in mediaFiles)
            {
                if (containerTypeIsInvalid)
                {
                    containerTypeIsInvalid = false;
                    mediaFileType = mediaFile.ContainerType;
                }
                else if (mediaFileType != mediaFile.ContainerType)
                {
                    return false;
                }
                // Every file is judged against the same primary or secondary limits chosen by
                // arePrimaries, and the loop stops at the first failure.
                if (!CanBeFastPathed(mediaFile, mediaQualityLevels, arePrimaries))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool AreCodecRequirementsMet(MediaFile mediaFile, FastPathRequirements requirements)
        {
            // A file must have audio or video content, and each kind it has must consist of
            // exactly one stream with its codec identifier set.
            ChkArg.IsTrue(mediaFile.HasVideo || mediaFile.HasAudio, "Input MediaFile object has no audio or video tracks.");

            if (mediaFile.HasAudio)
            {
                ChkExpect.IsTrue(mediaFile.AudioContents.Count == 1, "Multiple audio streams in single file are not supported.");
                ChkExpect.IsTrue(mediaFile.AudioContents.First().AudioCodecID.HasValue, "AudioCodecID is not set for input MediaFile object.");
                // Audio codecs are matched as Guids and video codecs as FourCC uints against the
                // record's lists.
                if (!requirements.audioCodecIDs.Contains(mediaFile.AudioContents.First().AudioCodecID.Value))
                {
                    return false;
                }
            }

            if (mediaFile.HasVideo)
            {
                ChkExpect.IsTrue(mediaFile.VideoContents.Count == 1, "Multiple video streams in single file are not supported.");
                ChkExpect.IsTrue(mediaFile.VideoContents.First().VideoCodecFourCC.HasValue, "VideoCodecFourCC is not set for input MediaFile object.");
                if (!requirements.videoCodecIDs.Contains(mediaFile.VideoContents.First().VideoCodecFourCC.Value))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool AreMediaQualityRequirementsMet(MediaFile mediaFile, bool isPrimary, MediaQualityLevels mediaQualityLevels)
        {
            bool videoPassing = false;
            bool audioPassing = false;

            // Missing or empty video content counts as passing, so an audio-only file is judged by
            // audio alone, and audio is treated the same way below. When width, height, bitrate or
            // FourCC is missing, the else branch is skipped and videoPassing stays false, which
            // fails the file.
            if (!(mediaFile.VideoContents != null && mediaFile.VideoContents.Count > 0))
            {
                videoPassing = true;
            }
            else if (mediaFile.VideoContents[0].Width.HasValue &&
                mediaFile.VideoContents[0].Height.HasValue &&
                mediaFile.VideoContents[0].Bitrate.HasValue &&
                mediaFile.VideoContents[0].VideoCodecFourCC.HasValue)
            {
                // Width times height gives the frame area; for example 1920 x 1080 = 2,073,600
                // pixels. It is compared with >=, so a frame exactly at maxPixels passes.
                int pixels = mediaFile.VideoContents[0].Width.Value * mediaFile.VideoContents[0].Height.Value;

                int maxPixels = 0;
                int maxBitrate = 0;
                double maxFramerate = 0;
                double minFramerate = 0;

                // Primary and secondary streams use separate limits. Bitrate gets 25% headroom and
                // max framerate 10%: a 2,000,000 bps limit allows bitrates below 2,500,000, and a
                // 30 fps limit allows rates below 33. Convert.ToInt32 rounds the scaled bitrate to
                // an int.
                if (isPrimary)
                {
                    maxPixels = mediaQualityLevels.PrimaryVideoMaxPixels;
                    maxBitrate = Convert.ToInt32(mediaQualityLevels.PrimaryVideoMaxBPS * 1.25);
                    maxFramerate = (double)mediaQualityLevels.PrimaryVideoMaxFramerate * 1.1;
                    minFramerate = (double)mediaQualityLevels.PrimaryVideoMinFramerate;
                }
                else
                {
                    maxPixels = mediaQualityLevels.SecondaryVideoMaxPixels;
                    maxBitrate = Convert.ToInt32(mediaQualityLevels.SecondaryVideoMaxBPS * 1.25);
                    maxFramerate = (double)mediaQualityLevels.SecondaryVideoMaxFramerate * 1.1;
                    minFramerate = (double)mediaQualityLevels.SecondaryVideoMinFramerate;
                }

                // Any limit of zero fails the video outright. The framerate must lie strictly
                // between the minimum and the scaled maximum, so a file exactly at the minimum
                // fails. The bitrate must be strictly below the scaled limit.
                if (maxBitrate != 0 && maxBitrate > mediaFile.VideoContents.First().Bitrate.Value &&
                    maxFramerate != 0 && maxFramerate > mediaFile.VideoContents.First().Framerate &&
                    minFramerate != 0 && minFramerate < mediaFile.VideoContents.First().Framerate &&
                    maxPixels != 0 && maxPixels >= pixels)
                {
                    videoPassing = true;
                }
            }

            if (!(mediaFile.AudioContents != null && mediaFile.AudioContents.Count > 0))
            {
                audioPassing = true;
            }
            else
            {
                // Audio uses one limit with the same 25% headroom: for example, 128,000 bps allows
                // bitrates below 160,000. A zero limit or a missing bitrate fails the audio.
                double maxBitrate = mediaQualityLevels.AudioMaxBPS * 1.25;
                if (maxBitrate != 0 && mediaFile.AudioContents.First().Bitrate.HasValue && maxBitrate > mediaFile.AudioContents.First().Bitrate.Value)
                {
                    audioPassing = true;
                }
            }

            // Both kinds must pass, so a file with neither audio nor video content passes this
            // check.
            return (audioPassing && videoPassing);
        }
    }

    /// <summary>
    /// Holds one container's fast-path criteria: the accepted audio and video codec identifiers,
    /// the resulting output type and an optional extra predicate on the file. Only code in this
    /// assembly can construct one or read its fields.
    /// </summary>
    public sealed class FastPathRequirements
    {
        internal readonly List<Guid> audioCodecIDs;
        internal readonly List<uint> videoCodecIDs;
        internal readonly MediaFileType outputType;
        /// <summary>
        /// Null means there is no extra check, and CanBeFastPathed treats it as passed.
        /// </summary>
        internal Func<MediaFile, bool> extraRequirements = null;

        internal FastPathRequirements(List<Guid> audioCodecIDs,
                                        List<uint> videoCodecIDs,
                                        MediaFileType outputType,
                                        Func<MediaFile, bool> extraRequirements = null)
        {
            this.audioCodecIDs = audioCodecIDs;
            this.videoCodecIDs = videoCodecIDs;
            this.outputType = outputType;
            this.extraRequirements = extraRequirements;
        }
    }
}
