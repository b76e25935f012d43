/*
 * Probes a media file through three ffprobe-style drivers and builds a MediaFile holding at most
 * one audio and one video content entry. DetectMediaFile reads stream headers first, then fetches
 * frame or packet samples depending on the mode, and may also probe the first frame of each
 * stream. It then fills the audio and video contents and derives missing bitrates from the file
 * size. Progress is reported at 0, 0.05, 0.99 and 1, and failures inside the main try mark the
 * result as Failure instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

using Talmevel.Common;
using Talmevel.Common.Media;
using Talmevel.Common.Media.ObjectModel;
using Talmevel.Log.Application;
using Talmevel.Media.MediaDetection;
using Talmevel.Settings;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.Media.Ffmpeg.MediaDetector
{
    /// <summary>
    /// Class for facilitating the parsing of ffmpeg(ffprobe) output received from a specified media file path
    /// </summary>
    public class FfmpegMediaDetector : IMediaDetector
    {
        /// <summary>
        /// Drivers whose Execute results supply frames, packets and stream headers; both
        /// constructors leave all three built from, or checked against, one FfmpegConfig.
        /// </summary>
        private ShowFrames ShowFramesDriver { get; }
        private ShowPackets ShowPacketsDriver { get; }
        private ShowStreams ShowStreamsDriver { get; }
        public FfmpegConfig FfmpegConfig { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FfmpegMediaDetector"/> class.
        /// </summary>
        /// <param name="ffmpegConfig">The FFmpeg configuration.</param>
        public FfmpegMediaDetector(FfmpegConfig ffmpegConfig)
        {
            // All three drivers get the same config, so this constructor meets the consistency
            // rule that the other constructor checks explicitly.
            ShowFramesDriver = new ShowFrames(ffmpegConfig);
            ShowPacketsDriver = new ShowPackets(ffmpegConfig);
            ShowStreamsDriver = new ShowStreams(ffmpegConfig);

            FfmpegConfig = ffmpegConfig;
        }

        /// <summary>
        /// Accepts prebuilt drivers; each must be non-null and all must carry equal configs,
        /// otherwise ChkArg fails before any field is set.
        /// </summary>
        public FfmpegMediaDetector(
            ShowFrames showFrames,
            ShowPackets showPackets,
            ShowStreams showStreams)
        {
            ChkArg.IsNotNull(showFrames, nameof(showFrames));
            ChkArg.IsNotNull(showPackets, nameof(showPackets));
            ChkArg.IsNotNull(showStreams, nameof(showStreams));

            // Two comparisons against showFrames are enough: if both hold, all three configs are
            // equal.
            ChkArg.AreEqual(showFrames.FfmpegConfig, showPackets.FfmpegConfig, "Inconsistent media detector config between showFrames and showPackets");
            ChkArg.AreEqual(showFrames.FfmpegConfig, showStreams.FfmpegConfig, "Inconsistent media detector config between showFrames and showStreams");

            ShowFramesDriver = showFrames;
            ShowPacketsDriver = showPackets;
            ShowStreamsDriver = showStreams;

            // After the equality checks any driver's config could be exposed here; the packets
            // driver's is used.
            FfmpegConfig = ShowPacketsDriver.FfmpegConfig;
        }

        /// <summary>
        /// Main method used to gather media file info.
        /// </summary>
        /// <param name="mediaFilePath">The media file path to detect.</param>
        /// <param name="progressTracker">The ProgressTracker.</param>
        /// <param name="options">The IMediaDetectors options.</param>
        /// <param name="token">The CancellationToken.</param>
        /// <returns>The <see cref="MediaFile"/> populated with media file data and the detection result.</returns>
        public MediaFile DetectMediaFile(
            string mediaFilePath,
            ProgressTracker progressTracker,
            MediaDetectionOptions options,
            CancellationToken token)
        {
            // These checks sit outside the try below, so a missing file or null options throws to
            // the caller rather than returning a Failure result.
            ChkArg.IsNotNullOrEmpty(mediaFilePath, nameof(mediaFilePath));
            ChkArg.IsTrue(File.Exists(mediaFilePath), $"Cannot perform media detection, file was not found: {mediaFilePath}");
            ChkArg.IsNotNull(options, nameof(options));

            // Keyframe gathering is rejected by throwing before any probing starts, and this throw
            // also reaches the caller.
            if (options.GatherKeyframeTimes)
            {
                throw new NotImplementedException($"{GetType().Name} does not gather keyframe times.");
            }

            // The result is built before probing so that even a failed detection returns an Id,
            // location, extension-based container type and byte size; FixBitrates later turns that
            // byte size into bits.
            var mediaFile = new MediaFile
            {
                Id = TalmevelGuid.NewGuid(),
                ContainerType = ContainerTypeHelper.GetContainerTypeFromExtension(Path.GetExtension(mediaFilePath)),
                Location = mediaFilePath,
                AudioContents = new List<AudioFileContent>(),
                VideoContents = new List<VideoFileContent>(),
                Size = new FileInfo(mediaFilePath).Length
            };

            try
            {
                progressTracker?.ClampAndSetProgress(0);
                // Stream headers come first because every later step reads the audio and video
                // stream descriptors from this result.
                MediaDescriptor mediaDescriptor = ShowStreamsDriver.Execute(mediaFilePath, null, token);

                // A missing container descriptor means the file could not be parsed; the
                // InvalidDataException is caught below and turns into DetectionResult.Failure.
                if (mediaDescriptor.ContainerDescriptor == null)
                {
                    throw new InvalidDataException(
                        $"The media detector failed to detect the container format:  {mediaFilePath}");
                }

                progressTracker?.ClampAndSetProgress(0.05);

                // Parse the Json data received from third party and create a descriptor
                IEnumerable<ISampleDescriptor> sampleDescriptors = null;

                // Frame and Packet modes fetch every sample of the file, cast to ISampleDescriptor
                // so later code can treat either kind alike. In Init mode no samples are fetched
                // and sampleDescriptors stays null.
                switch (options.Mode)
                {
                    case MediaDetectionMode.Frame:
                        sampleDescriptors = ShowFramesDriver
                            .Execute(mediaFilePath)
                            .Cast<ISampleDescriptor>();
                        break;
                    case MediaDetectionMode.Packet:
                        sampleDescriptors = ShowPacketsDriver
                            .Execute(mediaFilePath)
                            .Cast<ISampleDescriptor>();
                        break;
                    case MediaDetectionMode.Init:
                        ChkExpect.AreEqual(options.Mode, MediaDetectionMode.Init, nameof(options.Mode));
                        break;
                }

                FrameDescriptor firstAudioFrame = null;
                FrameDescriptor firstVideoFrame = null;
                // Frame-mode samples already contain the first frames, so the separate first-frame
                // probe only runs in Packet and Init modes; its FrameDescriptor later supplies
                // frame-level channels, dimensions and aspect ratio.
                if (options.Mode != MediaDetectionMode.Frame)
                {
                    if (mediaDescriptor.HasAudio)
                    {
                        // A failed first-frame probe is only logged; detection continues with a
                        // null frame, and SetAudioDetectionResults falls back to the first audio
                        // sample.
                        try
                        {
                            firstAudioFrame =
                                ShowFramesDriver.ExecuteFirstFrame(mediaFilePath, mediaDescriptor.AudioStreamDescriptors.First()?.Index.ToString());
                        }
                        catch (Exception e)
                        {
                            ApplicationLogger.LogSafe(EventDefinition.MediaDetector_FailedUnpackFirstAudioFrame, mediaFilePath, e);
                        }
                    }

                    if (mediaDescriptor.HasVideo)
                    {
                        try
                        {
                            // Likewise only the first video stream is probed, matching
                            // SetVideoDetectionResults.
                            firstVideoFrame =
                                ShowFramesDriver.ExecuteFirstFrame(mediaFilePath, mediaDescriptor.VideoStreamDescriptors.First()?.Index.ToString());
                        }
                        catch (Exception e)
                        {
                            ApplicationLogger.LogSafe(EventDefinition.MediaDetector_FailedUnpackFirstVideoFrame, mediaFilePath, e);
                        }
                    }
                }

                // Progress moves straight from 0.05 to 0.99; no progress is reported for the
                // result-building steps below.
                progressTracker?.ClampAndSetProgress(0.99);

                // Audio and video contents are added here, and FixBitrates reads them back through
                // FirstOrDefault, so these calls must come first.
                SetAudioDetectionResults(mediaDescriptor, sampleDescriptors, firstAudioFrame, ref mediaFile);
                SetVideoDetectionResults(mediaDescriptor, sampleDescriptors, firstVideoFrame, ref mediaFile);

                // A bitrate that cannot be derived is logged but does not turn the detection into
                // a failure.
                if (!FixBitrates(options.Mode, sampleDescriptors, ref mediaFile))
                {
                    ApplicationLogger.LogSafe(EventDefinition.MediaDetector_Detection_UnsetBitrate, mediaFilePath, options.Mode.ToString(), null);
                }

                mediaFile.DetectionResult = DetectionResult.Success;
            }
            catch (Exception e)
            {
                mediaFile.DetectionResult = DetectionResult.Failure;
                ApplicationLogger.LogSafe(EventDefinition.MediaDetector_DetectionFailed, new Log.Common.LoggableFileInfo(mediaFilePath, true), e);
            }

            // This runs after the try/catch, so progress reaches 1 on both success and failure.
            progressTracker?.ClampAndSetProgress(1);

            return mediaFile;
        }

        /// <summary>
        /// Fills a null or zero bitrate on the first video and first audio content from the file's
        /// total bit count, in bits per second. Returns false if a stream needs a bitrate and no
        /// rule applies. Example: a 1,000,000-byte file is 8,000,000 bits; for 10 s of video alone
        /// that gives 800,000.
        /// </summary>
        private bool FixBitrates(MediaDetectionMode mediaDetectionMode, IEnumerable<ISampleDescriptor> sampleDescriptors, ref MediaFile mediaFile)
        {
            var success = true;

            ChkArg.IsNotNull(mediaFile, nameof(mediaFile));
            var videoFileContent = mediaFile.VideoContents.FirstOrDefault();
            var audioFileContent = mediaFile.AudioContents.FirstOrDefault();
            // Size is always set in DetectMediaFile from FileInfo.Length, so Value is present;
            // multiplying by 8 converts bytes to bits.
            long size = mediaFile.Size.Value * 8;

            // The positive-duration condition protects the divisions below from dividing by zero.
            if (videoFileContent != null && (videoFileContent.Bitrate == null || videoFileContent.Bitrate == 0) &&
                videoFileContent.Duration > TimeSpan.Zero)
            {
                // With no audio, all file bits, container overhead included, are charged to video.
                if (audioFileContent == null)
                {
                    videoFileContent.Bitrate = size / videoFileContent.Duration.TotalSeconds;
                }
                else if (audioFileContent?.Bitrate != null && audioFileContent?.Bitrate != 0)
                {
                    // Audio bits are subtracted first. Example: 128,000 b/s audio over 10 s is
                    // 1,280,000 bits, so video gets (8,000,000 − 1,280,000) / 10 = 672,000.
                    double audioSize = audioFileContent.Duration.TotalSeconds * audioFileContent.Bitrate.Value;
                    videoFileContent.Bitrate = (size - audioSize) / videoFileContent.Duration.TotalSeconds;
                }
                else if (mediaDetectionMode == MediaDetectionMode.Frame)
                {
                    // Frame-mode samples are frames rather than packets, so packets are fetched
                    // again just to sum the video packet sizes.
                    IEnumerable<PacketDescriptor> packets = ShowPacketsDriver.Execute(mediaFile.Location);
                    videoFileContent.Bitrate = PacketDescriptor.GetSizeInBits(
                        PacketDescriptor.AllVideoDescriptors(packets)) / videoFileContent.Duration.TotalSeconds;
                }
                else if (mediaDetectionMode == MediaDetectionMode.Packet)
                {
                    // Packet mode reuses the packets already fetched, so no second probe is
                    // needed.
                    ChkExpect.IsTrue(PacketDescriptor.ArePacketDescriptors(sampleDescriptors));
                    IEnumerable<PacketDescriptor> videoPackets = PacketDescriptor.AllVideoDescriptors(sampleDescriptors.Cast<PacketDescriptor>());
                    videoFileContent.Bitrate = PacketDescriptor.GetSizeInBits(videoPackets) / videoFileContent.Duration.TotalSeconds;
                }
                else
                {
                    // Reached only in Init mode, where audio is present but has no bitrate and
                    // there are no samples to measure.
                    success = false;
                }
            }

            // Audio is handled after video so that a video bitrate computed just above can be
            // subtracted here. If neither stream has a bitrate, both branches fail.
            if (audioFileContent != null && (audioFileContent.Bitrate == null || audioFileContent.Bitrate == 0) &&
                audioFileContent.Duration > TimeSpan.Zero)
            {
                ChkExpect.IsNotNull(audioFileContent.Duration, nameof(audioFileContent.Duration));
                ChkExpect.IsTrue(audioFileContent.Duration > TimeSpan.Zero, $"audio duration out of range {audioFileContent.Duration}");
                if (videoFileContent == null)
                {
                    // With no video, all file bits are charged to audio.
                    audioFileContent.Bitrate = size / audioFileContent.Duration.TotalSeconds;
                }
                else if (videoFileContent?.Bitrate != null && videoFileContent?.Bitrate != 0)
                {
                    double videoSize = videoFileContent.Duration.TotalSeconds * videoFileContent.Bitrate.Value;
                    audioFileContent.Bitrate = (size - videoSize) / audioFileContent.Duration.TotalSeconds;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Fills one AudioFileContent from the first audio stream, using only samples whose stream
        /// index matches. The stream duration is corrected by GetStreamDuration and written back
        /// into the descriptor before use. A null firstPacket falls back to the first matching
        /// sample.
        /// </summary>
        private void SetAudioDetectionResults(MediaDescriptor mediaDescriptor, IEnumerable<ISampleDescriptor> sampleDescriptors, ISampleDescriptor firstPacket, ref MediaFile mediaFile)
        {
            ChkExpect.IsTrue(firstPacket == null || firstPacket.IsAudio, "If the first packet is specified it must be audio.");

            if (mediaDescriptor.HasAudio)
            {
                AudioStreamDescriptor audioStreamDescriptor = mediaDescriptor.AudioStreamDescriptors.First();
                List<ISampleDescriptor> packets = sampleDescriptors.SelectStreamDescriptors(audioStreamDescriptor.Index).ToList();
                audioStreamDescriptor.Duration = GetStreamDuration(mediaFile, packets, audioStreamDescriptor);
                firstPacket = firstPacket ?? packets?.FirstOrDefault();

                // Framerate divides the sample rate by 1000, so 48000 Hz gives 48. TotalFrames is
                // the count of matching samples, and a missing duration or start becomes zero.
                var audioFileContent = new AudioFileContent
                {
                    AudioCodecID = audioStreamDescriptor.CodecId,
                    Bitrate = audioStreamDescriptor.Bitrate,
                    ChannelCount = audioStreamDescriptor.Channels,
                    DiscontinuityCount = null,
                    Duration = TimeSpan.FromSeconds(audioStreamDescriptor.Duration ?? 0),
                    Framerate = audioStreamDescriptor.SampleRate / 1000,
                    IntendedFramerate = packets.EstimateIntendedFramerate(mediaFile.Location),
                    SampleRateHz = audioStreamDescriptor.SampleRate,
                    Id = TalmevelGuid.NewGuid(),
                    InvalidFrameCount = null,
                    MediaFile = mediaFile,
                    OverlappingFrameCount = null,
                    RelativeStart = TimeSpan.FromSeconds(firstPacket?.PacketPtsSeconds ?? 0),
                    TotalFrames = packets?.Count ?? 0,
                    Type = MediaType.Audio,
                    LargestFrameGap = packets.GetLargestPacketGap(false)
                };
                // The content is added before the channel override below; because the list holds
                // the same object, the later change is visible through it.
                mediaFile.AudioContents.Add(audioFileContent);

                // When the first sample is a FrameDescriptor, its channel count replaces the
                // header value; otherwise the header value stays.
                FrameDescriptor frame = firstPacket as FrameDescriptor;
                audioFileContent.ChannelCount = frame?.Channels ?? audioFileContent.ChannelCount;
            }
        }

        /// <summary>
        /// Fills one VideoFileContent from the first video stream and its matching samples. Header
        /// values are combined with sample-derived duration, framerate, gaps and resolutions, and
        /// dimensions from the first frame take priority over the header.
        /// </summary>
        private void SetVideoDetectionResults(MediaDescriptor mediaDescriptor, IEnumerable<ISampleDescriptor> sampleDescriptors, ISampleDescriptor firstPacket, ref MediaFile mediaFile)
        {
            ChkExpect.IsTrue(firstPacket == null || firstPacket.IsVideo, "If the first packet is specified it must be video.");

            if (mediaDescriptor.HasVideo)
            {
                List<Size> frameResolutions = null;

                VideoStreamDescriptor videoStreamDescriptor = mediaDescriptor.VideoStreamDescriptors.First();
                List<ISampleDescriptor> packets = sampleDescriptors.SelectStreamDescriptors(videoStreamDescriptor.Index).ToList();
                firstPacket = firstPacket ?? packets?.FirstOrDefault();
                videoStreamDescriptor.Duration = GetStreamDuration(mediaFile, packets, videoStreamDescriptor);
                // The header bitrate is copied as-is; if it is zero, FixBitrates derives it later.
                double bitrate = videoStreamDescriptor.Bitrate;

                // Per-frame resolutions exist only when the samples are frames, that is, in Frame
                // mode; otherwise FrameLevelResolutions stays null.
                if (FrameDescriptor.AreFrameDescriptors(packets))
                {
                    frameResolutions = FrameDescriptor.GetAllResolutions(packets.Cast<FrameDescriptor>());
                }

                double? framerate = videoStreamDescriptor.Framerate;
                // A NaN header framerate is stored as null, so MetadataFramerate holds either a
                // real number or nothing.
                if (framerate.HasValue && double.IsNaN(framerate.Value))
                {
                    framerate = null;
                }

                double? calculatedFramerate = framerate;
                // The framerate is recounted from samples when they are frames, or when they are
                // packets and the header rate fails CanTrustFramerateFromHeader. Example: 300
                // frames over a 10 s duration give 30. Otherwise the header value, or null, is
                // kept.
                if (FrameDescriptor.AreFrameDescriptors(packets) ||
                    (PacketDescriptor.ArePacketDescriptors(packets) && !CanTrustFramerateFromHeader(videoStreamDescriptor.Framerate, mediaFile.ContainerType)))
                {
                    calculatedFramerate = packets.Count / videoStreamDescriptor.Duration.Value;
                }

                // The corrected stream duration is used for both Duration and the keyframe-gap
                // calculation; a missing duration becomes zero.
                TimeSpan duration = TimeSpan.FromSeconds(videoStreamDescriptor.Duration ?? 0);
                var videoContent = new VideoFileContent
                {
                    Bitrate = bitrate,
                    DiscontinuityCount = null,
                    Duration = duration,
                    Framerate = calculatedFramerate,
                    MetadataFramerate = framerate,
                    IntendedFramerate = packets.EstimateIntendedFramerate(mediaFile.Location),
                    Height = videoStreamDescriptor.Height,
                    Id = TalmevelGuid.NewGuid(),
                    InvalidFrameCount = null,
                    MediaFile = mediaFile,
                    OverlappingFrameCount = null,
                    PixelAspectRatioX = (int?)videoStreamDescriptor.SampleAspectRatio?.Numerator,
                    PixelAspectRatioY = (int?)videoStreamDescriptor.SampleAspectRatio?.Denominator,
                    RelativeStart = TimeSpan.FromSeconds(firstPacket?.PacketPtsSeconds ?? 0),
                    TotalFrames = packets?.Count ?? 0,
                    Type = MediaType.Video,
                    VideoCodecFourCC = videoStreamDescriptor.CodecFourCC,
                    Width = videoStreamDescriptor.Width,
                    RotationDegree = videoStreamDescriptor.Tags?.RotationDegree,
                    LargestFrameGap = packets.GetLargestPacketGap(true),
                    FrameLevelResolutions = frameResolutions,
                    LargestKeyframeGap = BaseSampleDescriptor.GetLargestVideoKeyframeGap(duration, packets),
                    CodecLevel = videoStreamDescriptor.CodecLevel,
                    CodecProfile = videoStreamDescriptor.CodecProfile,
                    HasBFrames = videoStreamDescriptor.HasBFrames
                };
                mediaFile.VideoContents.Add(videoContent);

                FrameDescriptor frame = firstPacket as FrameDescriptor;
                // Dimensions from the first decoded frame replace the header values, but aspect
                // ratio parts are replaced only when the frame supplies them.
                if (frame != null)
                {
                    videoContent.Height = frame.Height;
                    videoContent.Width = frame.Width;
                    videoContent.PixelAspectRatioX = (int?)frame.SampleAspectRatio?.Numerator ?? videoContent.PixelAspectRatioX;
                    videoContent.PixelAspectRatioY = (int?)frame.SampleAspectRatio?.Denominator ?? videoContent.PixelAspectRatioY;
                }

                // If neither the header nor the frame gives an aspect ratio, square pixels (1:1)
                // are assumed.
                videoContent.PixelAspectRatioX = videoContent.PixelAspectRatioX ?? 1;
                videoContent.PixelAspectRatioY = videoContent.PixelAspectRatioY ?? 1;
            }
        }

        /// <summary>
        /// The header framerate is trusted only if it is present, positive and not NaN, the
        /// container is not GIF, and it does not exceed the configured MaxTrustedFramerate.
        /// </summary>
        internal static bool CanTrustFramerateFromHeader(double? framerateFromHeader, ContainerType containerType)
        {
            return framerateFromHeader != null
                && framerateFromHeader.Value > 0
                && containerType != ContainerType.gif // GIFs don't have a frame rate
                && !double.IsNaN(framerateFromHeader.Value)
                && framerateFromHeader <= SettingsProvider<Settings>.Default.MaxTrustedFramerate;
        }

        /// <summary>
        /// Returns the header duration unless it is missing or non-positive, or the container is
        /// GIF, where the header is always ignored. In those cases the sample with the greatest DTS
        /// gives the end time as PTS plus duration. Example: PTS 9.96 s plus 0.04 s gives 10.0 s.
        /// With no samples, the header value is returned unchanged.
        /// </summary>
        private double? GetStreamDuration(
            MediaFile mediaFile,
            List<ISampleDescriptor> sampleDescriptors,
            IStreamDescriptor streamDescriptor)
        {
            double? duration = streamDescriptor.Duration;
            if (!duration.HasValue || duration <= 0 || mediaFile.ContainerType == ContainerType.gif)
            {
                ISampleDescriptor lastPacket =
                    sampleDescriptors.OrderByDescending(sd => sd.PacketDtsSeconds).FirstOrDefault();
                if (lastPacket != null)
                {
                    duration = lastPacket.PacketPtsSeconds + lastPacket.PacketDurationSeconds;
                }
            }

            return duration;
        }
    }
}
