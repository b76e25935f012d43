using Talmevel.Common;
using Talmevel.Common.Utilities;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Media.Common.Encoding;
using Talmevel.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Talmevel.Media.Common.Hls
{
    /// <summary>
    /// Holds utility functions that relate HLS.
    /// </summary>
    public static class HlsUtil
    {
        /// <summary>
        /// Given an audio codec, returns the value we put in the "codecs" attribute in the m3u8 playlist.
        /// </summary>
        public static string AudioCodecString(AudioCodec codec)
        {
            string result = null;
            // A null result for PCM means the audio codec is left out of the codecs attribute.
            switch (codec)
            {
                case AudioCodec.PCM:
                    // Do not return.  PCM is not HLS compatible, so it should not be in the playlist.
                    break;
                case AudioCodec.AACLC:
                    result = "mp4a.40.2";
                    break;
                default:
                    throw new NotImplementedException("Unexpected AudioCodec." + codec.ToString());
            }

            return result;
        }

        /// <summary>
        /// Given the components of an avc1 codec identifier, returns the "codecs" attribute in the m3u8 playlist.
        /// </summary>
        public static string AvcCodecString(H264Profile profile, H264Level level)
        {
            var sb = new StringBuilder("avc1.");
            switch (profile)
            {
                case H264Profile.Baseline:
                    sb.Append("4200");
                    break;
                case H264Profile.High:
                    sb.Append("6400");
                    break;
                case H264Profile.High422:
                    sb.Append("7a00");
                    break;
                case H264Profile.Main:
                    sb.Append("4d00");
                    break;
                default:
                    throw new NotImplementedException("Unexpected H264Profile." + profile.ToString());
            }

            // For example, Main profile with a level whose value is 42 gives "avc1.4d002a". The
            // profile constraint byte is always 00, and the level is written as two lowercase hex
            // digits.
            sb.Append($"{(int)level:x2}");
            return sb.ToString();
        }

        /// <summary>
        /// Reads in the HLS playlist output by hlssink2 on an individual quality level and performs a series of adjustments to transform the playlist into
        /// the playlist format produced by the hlssink plugin.
        /// </summary>
        public static void QuickDirtyTransformOfStreamVariantPlaylist(TextReader hlssink2Reader, TextWriter legacyWriter)
        {
            ChkArg.IsNotNull(hlssink2Reader, nameof(hlssink2Reader));
            ChkArg.IsNotNull(legacyWriter, nameof(legacyWriter));

            string line = hlssink2Reader.ReadLine();

            // Any input that does not open with the playlist tag is rejected, and that includes
            // empty input, which ReadLine reports as null.
            if (line == MasterPlaylist.Tag)
            {
                legacyWriter.Write(MasterPlaylist.Tag);
            }
            else
            {
                throw new InvalidOperationException("Expected the first line of input to be \"" + MasterPlaylist.Tag + "\" but it was "
                    + (line == null ? "null" : StringUtil.Enquote(line)) + ".");
            }

            // Assume VOD playlist
            // Previously, PLAYLIST-TYPE could only be VOD or EVENT, but in GStreamer 1.14, it can also be
            //   abscent, and cause a non-standard playlist. For Talmevel-HLS, we only want the EVENT playlist-type.
            // EVENT means that the tag will be present, so we can just force it for Talmevel-HLS.
            // Any playlist-type tags from hlssink2 will be dropped to avoid duplicate tags.
            // Uploading to Azure/S3 is still delayed until the job is complete, for our purposes.
            legacyWriter.Write("\n#EXT-X-PLAYLIST-TYPE:EVENT");

            // Lines are joined with a leading "\n" and no trailing newline is written, so the
            // output ends with no line break after its last line.
            while ((line = hlssink2Reader.ReadLine()) != null)
            {
                // A playlist-type tag coming from the input would duplicate the EVENT tag that was
                // already written, so it is treated as an error and not dropped.
                if (line.StartsWith("#EXT-X-PLAYLIST-TYPE:"))
                {
                    throw new InvalidOperationException("The playlist should not contain an \"EXT-X-PLAYLIST-TYPE\" tag.");
                }

                // For mysterious reasons Talmevel always used to omit #EXT-X-ALLOW-CACHE.
                // Unfortunately the header is part of the MDN, so cannot quickly change it.
                // Instead, just strip it out
                if (!line.StartsWith("#EXT-X-ALLOW-CACHE:"))
                {
                    legacyWriter.Write("\n");
                    legacyWriter.Write(line);
                }
            }
        }

        /// <summary>
        /// Given the highest quality level target, generates ABR video targets that are suitable for HLS.
        /// </summary>
        public static List<VideoEncodingTarget> VideoTargets(
            VideoEncodingTarget highestQualityTarget,
            MediaQualityLevels mediaQualityLevels,
            StreamQualityLevelType streamType)
        {
            var abrTargets = new List<VideoEncodingTarget>();
            // The two 1 arguments are passed unchanged. The quality levels that come out decide
            // how many targets are produced, and the highest target is not added unless it is
            // among them.
            BitrateUtil.CalculateVideoMBRSettings(
                highestQualityTarget.Size.Width,
                highestQualityTarget.Size.Height,
                1,
                1,
                highestQualityTarget.Bitrate,
                mediaQualityLevels,
                streamType,
                highestQualityTarget.Framerate,
                out List<VideoQualityLevel> videoQualityLevels);

            // We'll compute the ratio of the number of pixels to downscale each frame.
            long baseSizePixelCount = highestQualityTarget.Size.Product();

            // Each level is cloned from the highest target, so frame rate and other settings carry
            // over, and only bitrate and size change.
            foreach (var videoLevelInfo in videoQualityLevels)
            {
                var videoTarget = highestQualityTarget.Clone();
                videoTarget.Bitrate = videoLevelInfo.Bitrate;

                // Use the aspect ratio to scale the target width and height proportionally.
                double lengthFactor = Math.Sqrt((double)videoLevelInfo.PixelCount / baseSizePixelCount);

                // Apply configured factors.
                videoTarget.Size = VideoSize.From(
                    highestQualityTarget.Size.Scale((float)lengthFactor).ToNumericSize().ToMultipleOf(
                        Talmevel.Settings.SettingsProvider<Talmevel.Media.Common.Encoding.Settings>.Default.H264WidthFactor,
                        Talmevel.Settings.SettingsProvider<Talmevel.Media.Common.Encoding.Settings>.Default.H264HeightFactor));

                abrTargets.Add(videoTarget);
            }

            return abrTargets;
        }
    }
}
