/*
 * Decides whether a media file qualifies for fast-path import by running ffmpeg-based probes and
 * comparing their results with a MediaImportFastpathConfiguration.
 * CheckMediaFileFastPathCompatible always checks the stream headers. With deepValidation it also
 * checks packet timing, and with decode as well it decodes frames to look for interlacing or size
 * changes in the video. Each stage runs only if the previous one passed. The header and packet
 * checks each return a (compatible, reason) pair whose reason describes the failing test and is
 * null when every test passed. The configuration comes either from JSON text or directly from the
 * caller.
 */
using Talmevel.Common;
using Talmevel.Common.Media;
using Talmevel.Common.Utilities;
using Talmevel.Log.Application;
using Talmevel.Media.Ffmpeg.MediaDetector;
using Talmevel.Shared;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Media.Composition.MediaImport
{
    public class MediaImportFastpathDetector
    {
        #region Properties

        public MediaImportFastpathConfiguration FastPathConfiguration { get; set; }

        public FfmpegConfig FfmpegConfig { get; }
        #endregion

        #region Private Properties

        private ShowPackets ShowPacketsDriver { get; }

        private ShowStreams ShowStreamsDriver { get; }

        private ShowFrames ShowFramesDriver { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// Starts from a default MediaImportFastpathConfiguration, which non-blank JSON then
        /// replaces. A deserialisation failure is logged through ApplicationLogger.LogSafe, and the
        /// defaults stay in place because the assignment happens only on success.
        /// </summary>
        public MediaImportFastpathDetector(string serializedConfiguration, FfmpegConfig ffmpegConfig)
        {
            ShowStreamsDriver = new ShowStreams(ffmpegConfig);
            ShowPacketsDriver = new ShowPackets(ffmpegConfig);
            ShowFramesDriver = new ShowFrames(ffmpegConfig);

            FfmpegConfig = ffmpegConfig;

            FastPathConfiguration = new MediaImportFastpathConfiguration();

            if (!string.IsNullOrWhiteSpace(serializedConfiguration))
            {
                try
                {
                    FastPathConfiguration = JsonConvert.DeserializeObject<MediaImportFastpathConfiguration>(serializedConfiguration, new JsonSerializerSettings { DefaultValueHandling = DefaultValueHandling.Ignore });
                }
                catch (Exception e)
                {
                    ApplicationLogger.LogSafe(EventDefinition.MediaImportFastpathDetector_FastpathConfigurationOverrideFailed, e);
                }
            }
        }

        /// <summary>
        /// Builds the same three probe drivers as the text-based constructor, but takes the
        /// configuration object as given.
        /// </summary>
        public MediaImportFastpathDetector(MediaImportFastpathConfiguration configuration, FfmpegConfig ffmpegConfig)
        {
            FastPathConfiguration = configuration;
            FfmpegConfig = ffmpegConfig;

            ShowStreamsDriver = new ShowStreams(ffmpegConfig);
            ShowPacketsDriver = new ShowPackets(ffmpegConfig);
            ShowFramesDriver = new ShowFrames(ffmpegConfig);
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Executes a series of checks against the input file to determine if the input file is fast-path compatible
        /// </summary>
        /// <param name="inputFile">Path to the input file being checked</param>
        /// <param name="checkAudio">True to evaluate audio</param>
        /// <param name="deepValidation">Enable to check packet/frame timing</param>
        /// <param name="decode">Enable to decode packets; this can be very expensive</param>
        /// <returns>Tuple where item1 is the status, and item2 is the reason</returns>
        public ValueTuple<bool, string> CheckMediaFileFastPathCompatible(string inputFile, bool checkAudio, bool deepValidation, bool decode)
        {
            bool isFastPath_compatible = true;
            string notFastPathReason;

            // The stream descriptor feeds the header check and later supplies the video size that
            // decoded frames are compared with.
            MediaDescriptor mediaDescriptor = ShowStreamsDriver.Execute(inputFile);

            // Check header info of audio/video streams
            var headerCheck = CheckMediaFileFastPathCompatibleHeaders(mediaDescriptor, checkAudio);
            isFastPath_compatible = headerCheck.Item1;
            notFastPathReason = headerCheck.Item2;

            // ToList fixes the packet sequence, so the repeated Where, Count, First and Skip
            // passes in the timing check do not enumerate the probe output again.
            if (isFastPath_compatible && deepValidation)
            {
                // Check individual packet information (ie, pts, length)
                List<PacketDescriptor> packets = ShowPacketsDriver.Execute(inputFile).ToList();
                var packetCheck = CheckMediaFileFastPathCompatibleByFrame(mediaDescriptor, packets.Cast<ISampleDescriptor>(), checkAudio);
                isFastPath_compatible = packetCheck.Item1;
                notFastPathReason = packetCheck.Item2;

                // Sadly, we need to decode frames for the final check.
                // Due to limitations of the showframes implementation, we hard-code the first (and therefore only) video stream at stream index 0.
                if (isFastPath_compatible && decode && mediaDescriptor.HasVideo)
                {                    
                    // Decoded frames are compared with the first video stream's header size. With
                    // a 1920x1080 header, a single 1280x720 video frame or an interlaced frame
                    // makes the file incompatible.
                    var vstream = mediaDescriptor.VideoStreamDescriptors.First();

                    // Decoding steps here may be very expensive
                    var frames = ShowFramesDriver.Execute(inputFile);

                    // Check for interlaced frames or frames whose size differs from the stream header
                    isFastPath_compatible = !frames
                        .Where(f => f.IsVideo)
                        .Any((frame) => {
                            // Only video frames reach this test; audio frames are filtered out
                            // first.
                            return (frame.InterlacedFrame != 0) ||
                                (frame.Width != vstream.Width) ||
                                (frame.Height != vstream.Height);
                        });
                }
            }

            return new ValueTuple<bool, string>(isFastPath_compatible, notFastPathReason);
        }

        #endregion

        #region Internal Functions

        /// <summary>
        /// Executes a series of checks over the stream header information to determine if the recording is capable of fast-path remux.
        /// </summary>
        /// <param name="mediaDescriptor">Descriptor for media member contents header information</param>
        /// <param name="checkAudio">Enables checking audio compatibility</param>
        /// <returns>Tuple where item1 is the status, and item2 is the reason</returns>
        internal ValueTuple<bool, string> CheckMediaFileFastPathCompatibleHeaders(MediaDescriptor mediaDescriptor, bool checkAudio)
        {
            // The tests run in a fixed order, and each one runs only while the file is still
            // compatible, so the reason names the first test that failed: audio codec, channels,
            // sample rate, then video codec, height, width, profile, level, frame rate and
            // b-frames.
            bool isFastPathCompatible = true;
            string notFastPathReason = null;

            // Verify we find at least one stream to verify
            if ((checkAudio && mediaDescriptor.HasAudio) || mediaDescriptor.HasVideo)
            {
                // Check audio streams for support
                if (mediaDescriptor.HasAudio && checkAudio)
                {
                    // Only the first audio stream is checked. Its codec name is lowercased and
                    // trimmed before the lookup in the set.
                    var astream = mediaDescriptor.AudioStreamDescriptors.First();
                    string acodec = astream.CodecName?.ToLowerInvariant()?.Trim();

                    if (FastPathConfiguration.AudioCodecs.Contains(acodec))
                    {
                        // Check channel count
                        if (isFastPathCompatible)
                        {
                            // The bounds are inclusive, so with a minimum of 1 and a maximum of 2,
                            // mono and stereo pass and 6 channels fail.
                            if (astream.Channels < FastPathConfiguration.AudioChannelMin || astream.Channels > FastPathConfiguration.AudioChannelMax)
                            {
                                isFastPathCompatible = false;
                                notFastPathReason = $"Channel ({astream.Channels}) count is out of range [{FastPathConfiguration.AudioChannelMin}, {FastPathConfiguration.AudioChannelMax}]";
                            }
                        }

                        // Check sample rate
                        if (isFastPathCompatible && !FastPathConfiguration.AudioSampleRates.Contains(astream.SampleRate))
                        {
                            isFastPathCompatible = false;
                            notFastPathReason = $"Sample rate ({astream.SampleRate}) is not in the supported set [{string.Join(", ", FastPathConfiguration.AudioSampleRates)}]";
                        }
                    }
                    else
                    {
                        isFastPathCompatible = false;
                        notFastPathReason = $"Audio codec is not supported: {acodec}";
                    }
                }

                // Check video stream for support
                if (isFastPathCompatible && mediaDescriptor.HasVideo)
                {
                    // Only the first video stream is checked, just as for audio.
                    var primaryVideoStream = mediaDescriptor.VideoStreamDescriptors.First();
                    string vcodec = primaryVideoStream.CodecName?.ToLowerInvariant()?.Trim();
                    if (!FastPathConfiguration.VideoCodecs.Contains(vcodec))
                    {
                        isFastPathCompatible = false;
                        notFastPathReason = $"Video codec is not supported: {vcodec}";
                    }

                    // Check video height
                    if (isFastPathCompatible && (primaryVideoStream.Height < FastPathConfiguration.MinHeight || primaryVideoStream.Height > FastPathConfiguration.MaxHeight))
                    {
                        isFastPathCompatible = false;
                        notFastPathReason = $"Video height [{primaryVideoStream.Height}] is out of range [{FastPathConfiguration.MinHeight}, {FastPathConfiguration.MaxHeight}]";
                    }

                    // Check video width
                    if (isFastPathCompatible && (primaryVideoStream.Width < FastPathConfiguration.MinWidth || primaryVideoStream.Width > FastPathConfiguration.MaxWidth))
                    {
                        isFastPathCompatible = false;
                        notFastPathReason = $"Video width [{primaryVideoStream.Width}] is out of range [{FastPathConfiguration.MinWidth}, {FastPathConfiguration.MaxWidth}]";
                    }

                    // Check profile
                    string profile = primaryVideoStream.ProfileStr?.ToLowerInvariant()?.Trim();
                    if (isFastPathCompatible && !FastPathConfiguration.VideoProfiles.Contains(profile))
                    {
                        isFastPathCompatible = false;
                        notFastPathReason = $"Video codec profile ({profile}) is not in the supported set [{string.Join(", ", FastPathConfiguration.VideoProfiles)}]";
                    }

                    // Check level
                    int level;
                    // TryParse leaves level at 0 when LevelStr is missing or not an integer, so
                    // such a stream passes only if VideoLevelMin is 0 or lower.
                    Int32.TryParse(primaryVideoStream.LevelStr, out level);
                    if (isFastPathCompatible && (level < FastPathConfiguration.VideoLevelMin || level > FastPathConfiguration.VideoLevelMax))
                    {
                        isFastPathCompatible = false;
                        notFastPathReason = $"Video codec level [{level}] is out of range [{FastPathConfiguration.VideoLevelMin}, {FastPathConfiguration.VideoLevelMax}]";
                    }

                    // Verify frame rate
                    var framerate = Numerics.Long1.Fraction.FromString(primaryVideoStream.RealBaseFramerate).ToDouble();
                    // The rate is parsed from RealBaseFramerate as a fraction, so 30000/1001 gives
                    // about 29.97. It is then tested against inclusive bounds.
                    if (isFastPathCompatible && (framerate < FastPathConfiguration.MinFramerate || framerate > FastPathConfiguration.MaxFrameRate))
                    {
                        isFastPathCompatible = false;
                        notFastPathReason = $"Video framerate [{framerate}] is out of range [{FastPathConfiguration.MinFramerate}, {FastPathConfiguration.MaxFrameRate}]";
                    }

                    // Check for bframes
                    if (isFastPathCompatible && !FastPathConfiguration.BFramesAllowed && primaryVideoStream.HasBFrames)
                    {
                        isFastPathCompatible = false;
                        notFastPathReason = $"Video bframes [{primaryVideoStream.HasBFrames}] is non-zero but b-frames are not allowed";
                    }
                }
            }
            else
            {
                // Reached when there is no video and audio is absent or not being checked, as for
                // an audio-only file with checkAudio set to false.
                isFastPathCompatible = false;
                notFastPathReason = "File does not have audio or video";
            }

            return new ValueTuple<bool, string>(isFastPathCompatible, notFastPathReason);
        }

        /// <summary>
        /// All audio packets are treated as one sequence in probe order, and so are all video
        /// packets. At least two packets of each checked kind are required, and video is checked
        /// only if audio passed. A reason is set only when a test fails.
        /// </summary>
        internal ValueTuple<bool, string> CheckMediaFileFastPathCompatibleByFrame(MediaDescriptor mediaDescriptor, IEnumerable<ISampleDescriptor> sampleDescriptors, bool checkAudio)
        {
            bool isFastPathCompatible = true;
            string notFastPathReason = null;

            // Check the audio stream packets
            if (mediaDescriptor.HasAudio && checkAudio)
            {
                // Where is lazy, so Count, First and Skip each filter the sequence again.
                var audioPackets = sampleDescriptors.Where((f) => f.IsAudio);
                if (audioPackets.Count() > 1)
                {
                    // Audio gaps are measured from the end of the previous packet. For example, a
                    // packet at 1.000 s lasting 0.023 s with MaxAudioFrameGap 0.1 lets the next
                    // packet start up to 1.123 s.
                    var firstAudioPacket = audioPackets.First();

                    // Initially set sentinel to end of frame
                    float lastStreamPts = firstAudioPacket.PacketPtsSeconds + firstAudioPacket.PacketDurationSeconds;

                    // Check the first frame pts
                    if (firstAudioPacket.PacketPtsSeconds > FastPathConfiguration.MaxAudioFirstFrameDelay)
                    {
                        isFastPathCompatible = false;
                        notFastPathReason = $"First audio frame starts too late [pts:{firstAudioPacket.PacketPtsSeconds}, max:{FastPathConfiguration.MaxAudioFirstFrameDelay}]";
                    }
                    else
                    {
                        // Check the pts deltas
                        foreach (ISampleDescriptor packet in audioPackets.Skip(1))
                        {
                            // Only a late start fails; packets that overlap or start earlier are
                            // accepted and move the reference point.
                            if ((lastStreamPts + FastPathConfiguration.MaxAudioFrameGap) < packet.PacketPtsSeconds)
                            {
                                isFastPathCompatible = false;
                                notFastPathReason = $"Audio frames have excessive gaps [last:{lastStreamPts}, current:{packet.PacketPtsSeconds}, allowed:{FastPathConfiguration.MaxAudioFrameGap}]";
                                break;
                            }
                            else
                            {
                                lastStreamPts = packet.PacketPtsSeconds + packet.PacketDurationSeconds;
                            }
                        }
                    }
                }
                else
                {
                    isFastPathCompatible = false;
                    notFastPathReason = $"Audio has one or less frames [{audioPackets.Count()}]";
                }
            }

            // Check the video stream packets
            if (isFastPathCompatible && mediaDescriptor.HasVideo)
            {
                var videoPackets = sampleDescriptors.Where((packet) => packet.IsVideo);
                if (videoPackets.Count() > 1)
                {
                    // Note: This may turn out to be the wrong choice, since we don't know what order packets come out in.
                    // Currently, it seems to be OK based upon observations.
                    var vstream = videoPackets.First();

                    // Set sentinel
                    float lastStreamPts = vstream.PacketPtsSeconds;
                    // Unlike audio, video gaps are measured from the previous packet's start. The
                    // first packet, which must be a keyframe, also seeds the keyframe reference.
                    float lastKeyFrame = vstream.PacketPtsSeconds;

                    // Check the first one
                    if (lastStreamPts > FastPathConfiguration.MaxVideoFirstFrameDelay || !vstream.IsKeyFrame)
                    {
                        isFastPathCompatible = false;
                        notFastPathReason = $"Video first frame [pts:{lastStreamPts},keyframe:{vstream.IsKeyFrame}] is invalid or starts later than {FastPathConfiguration.MaxVideoFirstFrameDelay}";
                    }
                    else
                    {
                        // Check pts deltas and keyframe intervals
                        foreach (var packet in videoPackets.Skip(1))
                        {
                            // For example, with the previous pts at 2.0 and MaxVideoFrameGap 0.5,
                            // a packet at 2.6 fails.
                            if ((lastStreamPts + FastPathConfiguration.MaxVideoFrameGap) < packet.PacketPtsSeconds)
                            {
                                isFastPathCompatible = false;
                                notFastPathReason = $"Video frame has excess gaps [last:{lastStreamPts},current:{packet.PacketPtsSeconds},allowed:{FastPathConfiguration.MaxVideoFrameGap}]";
                                break;
                            }

                            // With MinKeyframeInterval 1, MaxKeyframeInterval 4 and the last
                            // keyframe at 0, a keyframe at 0.5 fails as too close, one at 5 fails
                            // as too far, and one at 2 becomes the new reference.
                            if (packet.IsKeyFrame)
                            {
                                // Verify keyframe spacing window
                                if ((lastKeyFrame + FastPathConfiguration.MaxKeyframeInterval) < packet.PacketPtsSeconds)
                                {
                                    isFastPathCompatible = false;
                                    notFastPathReason = $"Video keyframe interval is too large [last: {lastKeyFrame}, current: {packet.PacketPtsSeconds}, allowed:{FastPathConfiguration.MaxKeyframeInterval}]";
                                    break;
                                }
                                else if ((lastKeyFrame + FastPathConfiguration.MinKeyframeInterval) > packet.PacketPtsSeconds)
                                {
                                    isFastPathCompatible = false;
                                    notFastPathReason = $"Video keyframe interval is too small [last: {lastKeyFrame}, current: {packet.PacketPtsSeconds}, allowed:{FastPathConfiguration.MinKeyframeInterval}]";
                                    break;
                                }
                                else
                                {
                                    lastKeyFrame = packet.PacketPtsSeconds;
                                }
                            }

                            // This is updated for every packet, keyframe or not, once its tests
                            // pass.
                            lastStreamPts = packet.PacketPtsSeconds;
                        }
                    }
                }
                else
                {
                    // Also reached when the header reports video but the probe returned fewer than
                    // two video packets.
                    isFastPathCompatible = false;
                    notFastPathReason = $"Video has 1 or less frames [{videoPackets.Count()}]";
                }
            }

            return new ValueTuple<bool, string>(isFastPathCompatible, notFastPathReason);
        }

        #endregion
    }
}
