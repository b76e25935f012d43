using Talmevel.Common;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Media.Common.Encoding;
using Talmevel.Media.Common.Hls;
using Talmevel.Media.Composition.AudioSignals;
using Talmevel.Media.Composition.Data.V1;
using Talmevel.Media.Composition.Misc;
using Talmevel.Media.Composition.Properties;
using Talmevel.Media.Layout;
using Talmevel.Media.Properties;
using Talmevel.Media.Thumbnailing;
using Talmevel.Numerics.Int2;
using Talmevel.Numerics.Time;
using Talmevel.Server.Services;
using Talmevel.Settings;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Tasks.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using CompositionLayoutType = Talmevel.Media.Composition.Misc.CompositionLayoutType;
using Size2D = Talmevel.Numerics.Int2.Size;

namespace Talmevel.Media.Composition.Analysis
{
    /// <summary>
    /// Provides analysis of an encoder task to simplify composition.
    /// </summary>
    public class CompositionEncoderTask
    {
        /// <summary>True if the composition contains any audio; false otherwise.</summary>
        public bool ContainsAudio;

        /// <summary>True if the composition contains any video; false otherwise.</summary>
        public bool ContainsVideo;

        private EncoderTaskMetadata encoderTaskMetadata;

        /// <summary>The duration of the composition.</summary>
        public long Duration;

        /// <summary>An interface to MediaBase.</summary>
        private IMediaEngine mediaEngine;

        /// <summary>The gain cache to use load audio gain values.</summary>
        public AudioGainCache AudioGainCache { get; protected set; }

        /// <summary>The underlying request for composition.</summary>
        private EncoderTask EncoderTask { get; set; }

        /// <summary>The type of composition.</summary>
        public CompositionLayoutType CompositionLayoutType;

        /// <summary>The output folder URL.</summary>
        public string OutputFolder { get; protected set; }

        /// <summary>A collection of timeline elements, representing all video segments in the composition.</summary>
        public List<CompositionTimelineElement> TimelineElements;

        /// <summary>For video stitching, if the from clip is within this range from the to clip, they will simply be stitched together sequentially.</summary>
        public ulong TimeTolerance;

        public CompositionEncoderTask()
        { }

        public CompositionEncoderTask(EncoderTaskMetadata encoderTaskMetadata, EncoderTask encoderTask, IMediaEngine mediaEngine, string outputFolder, CompositionLayoutType compositionLayoutType, AudioGainCache audioGainCache)
        {
            ChkArg.IsNotNull(encoderTask, nameof(encoderTask));
            ChkArg.IsNotNull(mediaEngine, nameof(mediaEngine));
            ChkArg.IsNotNull(outputFolder, nameof(outputFolder));

            this.encoderTaskMetadata = encoderTaskMetadata;
            this.EncoderTask = encoderTask;
            this.mediaEngine = mediaEngine;
            this.CompositionLayoutType = compositionLayoutType;

            this.TimelineElements = new List<CompositionTimelineElement>();
            this.OutputFolder = outputFolder;
            this.AudioGainCache = audioGainCache;
        }

        /// <summary>
        /// Determines the maximum audio bitrate for the "master file" in viewer mode.  I.e., either the podcast, if the session is a podcast, or
        /// shallow viewing gets the audio for the session by combining all app/video audio tracks.
        /// </summary>
        /// <returns>The suggested audio bitrate.</returns>
        public int CalculateMaxAudioBitrateForPrimaryViewer()
        {
            // Starts at the configured floor, takes the highest reported audio bitrate rounded to
            // the nearest integer, then caps it at AudioMaxBPS. With no audio contents the result
            // is AudioMinBPS. With min 64000, max 128000 and sources at 96000.4 and 160000, the
            // result is 128000.
            int maxBitrate = this.EncoderTask.MediaQualityLevels.AudioMinBPS;
            {
                foreach (TimelineElement timelineElement in this.EncoderTask.TimelineElements)
                {
                    if (timelineElement.FileAudio != null && timelineElement.FileAudio.AudioContents != null)
                    {
                        foreach (AudioFileContent audioFileContent in timelineElement.FileAudio.AudioContents)
                        {
                            // Try cranking the max bitrate up 0.5 bits over what the media engine reports.  Regardless of the bitrate, anything above this is worthless to the
                            // desktop player.
                            maxBitrate = Math.Max(maxBitrate, (int)(0.5 + audioFileContent.Bitrate));
                        }
                    }
                }
            }
            // The cap comes last, so it wins even if AudioMinBPS is above AudioMaxBPS.
            maxBitrate = Math.Min(maxBitrate, this.EncoderTask.MediaQualityLevels.AudioMaxBPS);
            return maxBitrate;
        }

        /// <summary>
        /// Determines the maximum bitrate for video for the "master file" in viewer mode.  I.e., either the podcast, if the session is a podcast, or shallow
        /// viewings gets the video for the session by overlaying all app/slide video tracks.
        /// </summary>
        /// <returns>The suggested bitrate.</returns>
        public int CalculateMaxVideoBitrateForPrimaryViewer()
        {
            // The same floor, highest and cap rule as for audio, using the primary video limits.
            // For example, min 500000, max 2000000 and a 1200000.6 source give 1200001.
            int maxBitrate = this.EncoderTask.MediaQualityLevels.PrimaryVideoMinBPS;
            {
                foreach (TimelineElement timelineElement in this.EncoderTask.TimelineElements)
                {
                    if (timelineElement.FileVideo != null && timelineElement.FileVideo.VideoContents != null)
                    {
                        foreach (VideoFileContent videoFileContent in timelineElement.FileVideo.VideoContents)
                        {
                            // Try cranking the max bitrate up 0.5 bits over what the media engine reports.  Regardless of the bitrate, anything above this is worthless to the
                            // desktop player.
                            maxBitrate = Math.Max(maxBitrate, (int)(0.5 + videoFileContent.Bitrate));
                        }
                    }
                }
            }
            maxBitrate = Math.Min(maxBitrate, this.EncoderTask.MediaQualityLevels.PrimaryVideoMaxBPS);
            return maxBitrate;
        }

        /// <summary>
        /// Determines the maximum frame rate for video for the "master file" in viewer mode.  I.e., either the podcast, if the session is a podcast, or
        /// shallow viewing, which gets the video for the session by overlaying all app/slide video tracks.
        /// </summary>
        /// <returns>The suggested video frame rate.</returns>
        public double CalculatePrimaryViewerVideoFramerate()
        {
            // The intended framerate wins over the measured one for each content. Contents with
            // neither are ignored, so with none at all the result is PrimaryVideoMinFramerate,
            // capped at the maximum.
            double result = this.EncoderTask.MediaQualityLevels.PrimaryVideoMinFramerate;
            {
                foreach (TimelineElement timelineElement in this.EncoderTask.TimelineElements)
                {
                    if (timelineElement.FileVideo != null && timelineElement.FileVideo.VideoContents != null)
                    {
                        foreach (VideoFileContent videoFileContent in timelineElement.FileVideo.VideoContents)
                        {
                            if (videoFileContent.IntendedFramerate.HasValue)
                            {
                                result = Math.Max(result, videoFileContent.IntendedFramerate.Value);
                            }
                            else if (videoFileContent.Framerate.HasValue)
                            {
                                result = Math.Max(result, videoFileContent.Framerate.Value);
                            }
                        }
                    }
                }
            }
            result = Math.Min(result, this.EncoderTask.MediaQualityLevels.PrimaryVideoMaxFramerate);
            return result;
        }

        /// <summary>Get the video encode framerate, capping the max at the provided value and the result is used to select the encode framerate for "R" videos.</summary>
        /// <param name="maxFramerate">The maximum framerate to use.</param>
        /// <param name="mediaFiles">The list of media files in the sources.</param>
        /// <returns>The video framerate to use; capped at maxFramerate.</returns>
        public static double CalculateVideoFramerate(double maxFramerate, IEnumerable<MediaFile> mediaFiles)
        {
            // Only the first video content of each file counts.
            double result = 0;
            foreach (MediaFile mediaFile in mediaFiles)
            {
                if (mediaFile.HasVideo && mediaFile.VideoContents.Count > 0)
                {
                    VideoFileContent videoFileContent = mediaFile.VideoContents[0];
                    if (videoFileContent.IntendedFramerate.HasValue)
                    {
                        result = Math.Max(result, videoFileContent.IntendedFramerate.Value);
                    }
                    else if (videoFileContent.Framerate.HasValue)
                    {
                        result = Math.Max(result, videoFileContent.Framerate.Value);
                    }
                }
            }
            // A result of 0 means no file reported a rate, so the cap itself is used. Files at 15
            // and 29.97 with a cap of 30 give 29.97, and no rates at all give 30.
            if (result == 0)
            {
                result = maxFramerate;
            }
            else
            {
                result = Math.Min(result, maxFramerate);
            }
            return result;
        }

        /// <summary>Computes the canvas size for the final composed media.</summary>
        /// <returns>The canvas size, which could be null.</returns>
        public VideoSize ComputeCanvasSize()
        {
            VideoSize result = null;
            if (this.CompositionLayoutType == CompositionLayoutType.AudioOnlyPodcast)
            {
                // Audio-only output uses a 0x0 canvas. Layout types not listed in these branches
                // leave the result null.
                result = new VideoSize(width: 0, height: 0);
            }
            else if (this.CompositionLayoutType == CompositionLayoutType.SideBySidePodcast || this.CompositionLayoutType == CompositionLayoutType.TiledPodcast)
            {
                result = new VideoSize(this.EncoderTask.VideoPodcastSettings.canvasWidth, this.EncoderTask.VideoPodcastSettings.canvasHeight);
            }
            else if (this.CompositionLayoutType == CompositionLayoutType.PictureInPicturePodcast || this.CompositionLayoutType == CompositionLayoutType.PrimaryPodcast || this.CompositionLayoutType == CompositionLayoutType.SecondaryOnlyPodcast || this.CompositionLayoutType == CompositionLayoutType.PrimaryViewer)
            {
                List<VideoSizeAndDuration> sizesAndDurations = new List<VideoSizeAndDuration>();
                {
                    string audioOnlyImageFileName = CompositionUtil.AudioOnlyImageFile;
                    foreach (CompositionTimelineElement element in this.TimelineElements)
                    {
                        ViewablePair viewablePair = element.ViewablePair(this.CompositionLayoutType);
                        if (viewablePair.Major != null)
                        {
                            foreach (Clip clip in viewablePair.Major)
                            {
                                // The audio-only placeholder image is left out so it cannot drive
                                // the canvas size, and so are clips with no source rectangle.
                                if (clip.SourceId != audioOnlyImageFileName && clip.RectProjection != null && clip.RectProjection.Source != null)
                                {
                                    TimeSpan duration = Talmevel.Numerics.Time.Util.TimeSpanFromNanos(clip.TimeProjection.Destination.End - clip.TimeProjection.Destination.Begin);
                                    VideoSizeAndDuration sizeAndDuration = new VideoSizeAndDuration(videoSize: clip.RectProjection.Source.Size(), duration: duration);
                                    sizesAndDurations.Add(sizeAndDuration);
                                }
                            }
                        }
                    }
                }
                // The sizes are weighted by how long each appears on the timeline. The chosen
                // canvas is rounded to the H.264 width and height multiples, and a null result
                // from the calculators becomes 0x0.
                sizesAndDurations = VideoSizeAndDuration.Simplify(sizesAndDurations);
                if (TaskTypeHelpers.PodcastEncodeTaskTypeIds.Contains(this.EncoderTask.TaskType))
                {
                    Size2D canvasSize = VideoSizeAndDuration.CalculatePodcastCanvasSize(new Size2D(this.EncoderTask.VideoPodcastSettings.canvasWidth, this.EncoderTask.VideoPodcastSettings.canvasHeight), sizesAndDurations);
                    result = (canvasSize == null) ? new VideoSize(width: 0, height: 0) : VideoSize.From(canvasSize.ToMultipleOf(SettingsProvider<Media.Common.Encoding.Settings>.Default.H264WidthFactor, SettingsProvider<Media.Common.Encoding.Settings>.Default.H264HeightFactor));
                }
                else if (this.EncoderTask.TaskType == TaskTypeIds.ViewerEncode)
                {
                    Size2D canvasSize = VideoSizeAndDuration.CalculatePrimaryViewerCanvasSize(sizesAndDurations, this.EncoderTask.MediaQualityLevels.PrimaryVideoMinPixels, this.EncoderTask.MediaQualityLevels.PrimaryVideoMaxPixels);
                    result = (canvasSize == null) ? new VideoSize(width: 0, height: 0) : VideoSize.From(canvasSize.ToMultipleOf(SettingsProvider<Media.Common.Encoding.Settings>.Default.H264WidthFactor, SettingsProvider<Media.Common.Encoding.Settings>.Default.H264HeightFactor));
                }
                else
                {
                    throw new InvalidOperationException($"Unsupported service task type {this.EncoderTask.TaskType}."); // Should not get here.
                }
            }
            return result;
        }

        /// <summary>Given instructions to create outputs (by providing output/media target paths), produce a structure describing the composition job, using the provided timeline.</summary>
        /// <param name="m4aAudioOutputFile">The path to an M4A audio file, or null to skip this media file.</param>
        /// <param name="m4vVideoOutputFile">The path to an M4V video file, or null to skip this media file.</param>
        /// <param name="mp4AudioVideoOutputFile">The path to an MP4 (AV) file, or null to skip this media file.</param>
        /// <param name="hlsOutputFolder">The path to a folder for HLS output, or null to skip this media folder in the result.</param>
        /// <returns>A structure describing the composition job, using the provided timeline.</returns>
        public CompositionJob CompositionJob(string m4aAudioOutputFile, string m4vVideoOutputFile, string mp4AudioVideoOutputFile = null, string hlsOutputFolder = null)
        {
            VideoSize computedCanvasSize = this.ComputeCanvasSize();
            // The canvas is computed once and baked into the timeline. The job reuses the
            // timeline's copy instead of computing it again.
            Timeline timeline = this.Timeline(computedCanvasSize, firstSlideSnapInterval: Talmevel.Numerics.Time.Util.TimeSpanToNanos(SettingsProvider<Talmevel.Media.Composition.Properties.Settings>.Default.FirstSlideSnapInterval)); // For the container-driven API, we must impose the FirstSlideHackSnapIn as there is no other encoding.
            return this.CompositionJob(timeline, m4aAudioOutputFile, m4vVideoOutputFile, mp4AudioVideoOutputFile, hlsOutputFolder);
        }

        /// <summary>Given instructions to create outputs (by providing output/media target paths), produce a structure describing the composition job.</summary>
        /// <param name="timeline">The given timeline.</param>
        /// <param name="m4aAudioOutputFile">The path to an M4A audio file, or null to skip this media file.</param>
        /// <param name="m4vVideoOutputFile">The path to an M4V video file, or null to skip this media file.</param>
        /// <param name="mp4AudioVideoOutputFile">The path to an MP4 (AV) file, or null to skip this media file.</param>
        /// <param name="hlsOutputFolder">The path to a folder for HLS output, or null to skip this media folder in the result.</param>
        /// <returns>A structure describing the composition job, using the provided timeline.</returns>
        private CompositionJob CompositionJob(Timeline timeline, string m4aAudioOutputFile, string m4vVideoOutputFile, string mp4AudioVideoOutputFile, string hlsOutputFolder)
        {
            CompositionJob result = new CompositionJob(new List<ContainerTarget>(), new List<EncodingTarget>(), timeline);
            {
                // Setup encode for audio.
                EncodingTarget audioEncodingTask = null;
                if (this.ContainsAudio)
                {
                    // At least one output file must be requested for audio, else no encoding happens.
                    if (m4aAudioOutputFile != null || mp4AudioVideoOutputFile != null || hlsOutputFolder != null)
                    {
                        int audioBitrate = 0;
                        if (TaskTypeHelpers.PodcastEncodeTaskTypeIds.Contains(this.EncoderTask.TaskType))
                        {
                            audioBitrate = (int)this.EncoderTask.VideoPodcastSettings.bitrateAudio;
                            // A podcast bitrate of 0 means it is unset, so the viewer calculation
                            // is used instead.
                            if (audioBitrate == 0)
                            {
                                audioBitrate = this.CalculateMaxAudioBitrateForPrimaryViewer(); // Our default bitrate, determined by service customersettings.
                            }
                        }
                        else if (this.EncoderTask.TaskType == TaskTypeIds.ViewerEncode)
                        {
                            audioBitrate = this.CalculateMaxAudioBitrateForPrimaryViewer();
                        }
                        else
                        {
                            throw new InvalidOperationException($"Unsupported service task type {this.EncoderTask.TaskType}."); // Should not get here.
                        }
                        audioEncodingTask = new EncodingTarget(id: "audio", audio: new AudioEncodingTarget(audioBitrate, AudioCodec.AACLC, Constants.AudioSamplesPerSecond), video: null);
                    }
                }

                // Setup encode for video.
                EncodingTarget videoEncodingTask = null;
                if (this.ContainsVideo)
                {
                    // At least one output file must be requested for video, else no encoding happens.
                    if (m4vVideoOutputFile != null || mp4AudioVideoOutputFile != null || hlsOutputFolder != null)
                    {
                        int videoBitrate = 0;
                        float videoFramerate = 0;
                        if (TaskTypeHelpers.PodcastEncodeTaskTypeIds.Contains(this.EncoderTask.TaskType))
                        {
                            videoBitrate = (int)this.EncoderTask.VideoPodcastSettings.bitrateVideo;
                            // The framerate considers only media files that the timeline actually
                            // references, capped at the podcast fps setting.
                            videoFramerate = (float)CalculateVideoFramerate(this.EncoderTask.VideoPodcastSettings.fps, FileSource.SelectCommonMediaFiles(this.EncoderTask.MediaFiles, timeline.Sources));
                        }
                        else if (this.EncoderTask.TaskType == TaskTypeIds.ViewerEncode)
                        {
                            videoBitrate = this.CalculateMaxVideoBitrateForPrimaryViewer(); // Our default bitrate, determined by the service customersettings.
                            videoFramerate = (float)this.CalculatePrimaryViewerVideoFramerate();
                        }
                        else
                        {
                            throw new InvalidOperationException($"Unsupported service task type {this.EncoderTask.TaskType}."); // Should not get here.
                        }

                        // An encoder setting only takes effect when it is exactly true. With no
                        // metadata or no H264 settings, the encode falls back to CAVLC without
                        // B-frames.
                        videoEncodingTask = new EncodingTarget(id: "video", audio: null, video: new VideoEncodingTarget(
                            videoBitrate,
                            EncodeSink.Defaults.VideoBitrateMode,
                            EncodeSink.Defaults.VideoCodec,
                            encoderTaskMetadata?.H264EncoderSettings?.CabacEnabled == true ? VideoEntropyMode.Cabac : VideoEntropyMode.Cavlc,
                            videoFramerate,
                            (int)(0.5 + SettingsProvider<Talmevel.Media.Properties.Settings>.Default.H264GopDuration.TotalMilliseconds),
                            EncodeSink.Defaults.H264Level,
                            videoBitrate, /* This will be overwritten below. */
                            EncodeSink.Defaults.H264Profile,
                            EncodeSink.Defaults.VideoEncodingQuality,
                            result.Timeline == null || result.Timeline.CanvasSize == null ? this.ComputeCanvasSize() : result.Timeline.CanvasSize.Clone(),
                            encoderTaskMetadata?.H264EncoderSettings?.BFramesEnabled == true));

                        // Bitrate calculation.
                        // If running in support environment with no configuration from service, since we don't know "real" service config, use values only as hardcoded in Talmevel.Media.Composition.Properties.Settings.Default.settings in MediaService.
                        // If running in support environment with simulated/real configuration from service, use that configuration.
                        // If running normally in service, there is no default; use that configuration.
                        // Max bitrate is now only a function of bitrate.
                        if (this.encoderTaskMetadata == null)
                        {
                            // Without metadata, the maximum bitrate is the bitrate times the
                            // configured multiple. For example, 1000000 times 1.5 gives 1500000.
                            videoEncodingTask.Video.MaxBitrate = (int)(0.5 + videoEncodingTask.Video.Bitrate * SettingsProvider<Talmevel.Media.Properties.Settings>.Default.H264MaxBitrateMultiple);
                        }
                        else
                        {
                            // With CABAC and B-frames, the bitrate is scaled first, and the
                            // maximum is then derived from the scaled value. Reversing the two
                            // steps would change the maximum. Without H264EncoderSettings,
                            // the configured multiple is used.
                            if (videoEncodingTask.Video.UseBframes && videoEncodingTask.Video.EntropyMode == VideoEntropyMode.Cabac)
                            {
                                ChkExpect.IsTrue(encoderTaskMetadata.BitrateScalarForCabacWithBframes > 0, "The bitrate scalar for cabac with b-frames must be a positive number.");
                                videoEncodingTask.Video.Bitrate = (int)(0.5 + videoEncodingTask.Video.Bitrate * encoderTaskMetadata.BitrateScalarForCabacWithBframes);
                            }
                            videoEncodingTask.Video.MaxBitrate = (int)(0.5 + videoEncodingTask.Video.Bitrate * (encoderTaskMetadata.H264EncoderSettings?.MaxBitrateMultiple ?? SettingsProvider<Talmevel.Media.Properties.Settings>.Default.H264MaxBitrateMultiple));
                        }
                    }
                }

                // These flags keep the shared "audio" and "video" encodings from being added more
                // than once when several containers use them.
                bool addAudioToEncodings = false;
                bool addVideoToEncodings = false;

                ContainerTarget outputFile;
                if (m4aAudioOutputFile != null)
                {
                    // A container is added only if it ends up with at least one encoding, so
                    // asking for an M4A with no audio produces nothing.
                    outputFile = new ContainerTarget(MediaContainerType.M4a, m4aAudioOutputFile, new List<string>(), 0 /* Not segmented. */);
                    if (audioEncodingTask?.Audio != null)
                    {
                        if (!addAudioToEncodings)
                        {
                            result.Encodings.Add(audioEncodingTask);
                            addAudioToEncodings = true;
                        }
                        outputFile.Encodings.Add(audioEncodingTask.Id);
                    }
                    if (outputFile.Encodings.Count > 0)
                    {
                        result.Containers.Add(outputFile);
                    }
                }

                if (hlsOutputFolder != null)
                {
                    outputFile = new ContainerTarget(MediaContainerType.HlsMpegTs, filename: hlsOutputFolder, new List<string>(), hlsSegmentDuration: (int)SettingsProvider<Talmevel.Media.Properties.Settings>.Default.HlsSegmentDuration.TotalSeconds);
                    if (audioEncodingTask?.Audio != null)
                    {
                        if (!addAudioToEncodings)
                        {
                            result.Encodings.Add(audioEncodingTask);
                            addAudioToEncodings = true;
                        }
                        outputFile.Encodings.Add(audioEncodingTask.Id);
                    }
                    if (videoEncodingTask?.Video != null)
                    {
                        StreamQualityLevelType streamQualityLevelType;
                        if (TaskTypeHelpers.PodcastEncodeTaskTypeIds.Contains(this.EncoderTask.TaskType))
                        {
                            streamQualityLevelType = StreamQualityLevelType.PodcastOnly;
                        }
                        else if (this.EncoderTask.TaskType == TaskTypeIds.ViewerEncode)
                        {
                            streamQualityLevelType = StreamQualityLevelType.FrontEndStreams;
                        }
                        else
                        {
                            throw new InvalidOperationException($"Unsupported service task type {this.EncoderTask.TaskType}."); // Should not get here.
                        }
                        // HLS uses its own renditions, named video.0, video.1 and so on, built
                        // from a clone of the base video target. The base "video" encoding is
                        // added only for M4V or MP4 outputs.
                        List<VideoEncodingTarget> videoEncodingTargets = HlsUtil.VideoTargets(videoEncodingTask.Video.Clone(), this.EncoderTask.MediaQualityLevels, streamQualityLevelType);

                        for (int i = 0; i < videoEncodingTargets.Count; ++i)
                        {
                            EncodingTarget encoding = new EncodingTarget { Id = "video." + i.ToString(), Video = videoEncodingTargets[i] };
                            result.Encodings.Add(encoding);
                            outputFile.Encodings.Add(encoding.Id);
                        }
                    }
                    if (outputFile.Encodings.Count > 0)
                    {
                        result.Containers.Add(outputFile);
                    }
                }

                if (m4vVideoOutputFile != null)
                {
                    outputFile = new ContainerTarget(MediaContainerType.M4v, m4vVideoOutputFile, new List<string>(), 0 /* Not segmented. */);
                    if (videoEncodingTask?.Video != null)
                    {
                        if (!addVideoToEncodings)
                        {
                            result.Encodings.Add(videoEncodingTask);
                            addVideoToEncodings = true;
                        }
                        outputFile.Encodings.Add(videoEncodingTask.Id);
                    }
                    if (outputFile.Encodings.Count > 0)
                    {
                        result.Containers.Add(outputFile);
                    }
                }

                if (mp4AudioVideoOutputFile != null)
                {
                    outputFile = new ContainerTarget(MediaContainerType.Mp4AV, mp4AudioVideoOutputFile, new List<string>(), 0 /* Not segmented. */);
                    if (audioEncodingTask?.Audio != null)
                    {
                        if (!addAudioToEncodings)
                        {
                            result.Encodings.Add(audioEncodingTask);
                            addAudioToEncodings = true;
                        }
                        outputFile.Encodings.Add(audioEncodingTask.Id);
                    }
                    if (videoEncodingTask?.Video != null)
                    {
                        if (!addVideoToEncodings)
                        {
                            result.Encodings.Add(videoEncodingTask);
                            addVideoToEncodings = true;
                        }
                        outputFile.Encodings.Add(videoEncodingTask.Id);
                    }
                    if (outputFile.Encodings.Count > 0)
                    {
                        result.Containers.Add(outputFile);
                    }
                }

            }
            return result;
        }

        /// <summary>Given instructions to create outputs (by providing output/media target paths), produce a structure describing the composition job.</summary>
        /// <param name="outputPrefix">The output prefix to use for container style encodings/outputs.</param>
        /// <returns>A structure describing the composition job, using the provided timeline.</returns>
        public CompositionJob CompositionJob(string outputPrefix)
        {
            VideoSize computedCanvasSize = this.ComputeCanvasSize();
            Timeline timeline = this.Timeline(computedCanvasSize, firstSlideSnapInterval: Talmevel.Numerics.Time.Util.TimeSpanToNanos(SettingsProvider<Talmevel.Media.Composition.Properties.Settings>.Default.FirstSlideSnapInterval)); // For the container-driven API, we must impose the FirstSlideHackSnapIn as there is no other encoding.
            return this.CompositionJob(timeline, outputPrefix);
        }

        /// <summary>Given instructions to create outputs (by providing output/media target paths), produce a structure describing the composition job.</summary>
        /// <param name="timeline">The given timeline.</param>
        /// <param name="outputPrefix">The output prefix to use for container style encodings/outputs.</param>
        /// <returns>A structure describing the composition job, using the provided timeline.</returns>
        private CompositionJob CompositionJob(Timeline timeline, string outputPrefix)
        {
            CompositionJob result = new CompositionJob(new List<ContainerTarget>(), new List<EncodingTarget>(), timeline);

            // Setup encode for audio.
            if (this.ContainsAudio)
            {
                int audioBitrate = 0;
                if (TaskTypeHelpers.PodcastEncodeTaskTypeIds.Contains(this.EncoderTask.TaskType))
                {
                    audioBitrate = (int)this.EncoderTask.VideoPodcastSettings.bitrateAudio;
                    if (audioBitrate == 0)
                    {
                        audioBitrate = this.CalculateMaxAudioBitrateForPrimaryViewer(); // Our default bitrate, determined by service customersettings.
                    }
                }
                else if (this.EncoderTask.TaskType == TaskTypeIds.ViewerEncode)
                {
                    audioBitrate = this.CalculateMaxAudioBitrateForPrimaryViewer();
                }
                else
                {
                    throw new InvalidOperationException($"Unsupported service task type {this.EncoderTask.TaskType}."); // Should not get here.
                }
                EncodingTarget audioEncodingTask = new EncodingTarget(id: "audio", audio: new AudioEncodingTarget(audioBitrate, AudioCodec.AACLC, Constants.AudioSamplesPerSecond), video: null);
                result.Encodings.Add(audioEncodingTask);
                // The container's file name includes the bitrate: prefix.96000.m4a. Two renditions
                // with the same bitrate would get the same file name.
                ContainerTarget outputFile = new ContainerTarget(MediaContainerType.M4a, filename: string.Format("{0}.{1}.m4a", outputPrefix, audioEncodingTask.Audio.Bitrate), new List<string> { audioEncodingTask.Id }, hlsSegmentDuration: (int)SettingsProvider<Talmevel.Media.Properties.Settings>.Default.HlsSegmentDuration.TotalSeconds);
                result.Containers.Add(outputFile);
            }

            // Setup encode for video.
            if (this.ContainsVideo)
            {
                int videoBitrate = 0;
                float videoFramerate = 0;
                if (TaskTypeHelpers.PodcastEncodeTaskTypeIds.Contains(this.EncoderTask.TaskType))
                {
                    videoBitrate = (int)this.EncoderTask.VideoPodcastSettings.bitrateVideo;
                    videoFramerate = (float)CalculateVideoFramerate(this.EncoderTask.VideoPodcastSettings.fps, FileSource.SelectCommonMediaFiles(this.EncoderTask.MediaFiles, timeline.Sources));
                }
                else if (this.EncoderTask.TaskType == TaskTypeIds.ViewerEncode)
                {
                    videoBitrate = this.CalculateMaxVideoBitrateForPrimaryViewer(); // Our default bitrate, determined by the service customersettings.
                    videoFramerate = (float)this.CalculatePrimaryViewerVideoFramerate();
                }
                else
                {
                    throw new InvalidOperationException($"Unsupported service task type {this.EncoderTask.TaskType}."); // Should not get here.
                }

                // Unlike the path-based overload, this one fixes the codec settings here rather
                // than taking them from EncodeSink defaults, and it truncates the GOP length in
                // milliseconds instead of rounding it.
                EncodingTarget videoEncodingTask = new EncodingTarget(id: "video", audio: null, video: new VideoEncodingTarget(
                    videoBitrate,
                    VideoBitrateMode.Vbr,
                    VideoCodec.H264,
                    encoderTaskMetadata?.H264EncoderSettings?.CabacEnabled == true ? VideoEntropyMode.Cabac : VideoEntropyMode.Cavlc,
                    videoFramerate,
                    (int)SettingsProvider<Media.Properties.Settings>.Default.H264GopDuration.TotalMilliseconds,
                    H264Level.Level4_2,
                    videoBitrate, /* This will be overwritten below. */
                    H264Profile.Main,
                    EncodingQuality.UltraFastPreview,
                    result.Timeline == null || result.Timeline.CanvasSize == null ? this.ComputeCanvasSize() : result.Timeline.CanvasSize.Clone(),
                    encoderTaskMetadata?.H264EncoderSettings?.BFramesEnabled == true));
                {
                    // Bitrate calculation.
                    // If running in support environment with no configuration from service, since we don't know "real" service config, use values only as hardcoded in Talmevel.Media.Composition.Properties.Settings.Default.settings in MediaService.
                    // If running in support environment with simulated/real configuration from service, use that configuration.
                    // If running normally in service, there is no default; use that configuration.
                    // Max bitrate is now only a function of bitrate.
                    if (this.encoderTaskMetadata == null)
                    {
                        videoEncodingTask.Video.MaxBitrate = (int)(0.5 + videoEncodingTask.Video.Bitrate * SettingsProvider<Talmevel.Media.Properties.Settings>.Default.H264MaxBitrateMultiple);
                    }
                    else
                    {
                        if (videoEncodingTask.Video.UseBframes && videoEncodingTask.Video.EntropyMode == VideoEntropyMode.Cabac)
                        {
                            ChkExpect.IsTrue(encoderTaskMetadata.BitrateScalarForCabacWithBframes > 0, "The bitrate scalar for cabac with b-frames must be a positive number.");
                            videoEncodingTask.Video.Bitrate = (int)(0.5 + videoEncodingTask.Video.Bitrate * encoderTaskMetadata.BitrateScalarForCabacWithBframes);
                        }
                        videoEncodingTask.Video.MaxBitrate = (int)(0.5 + videoEncodingTask.Video.Bitrate * (encoderTaskMetadata.H264EncoderSettings?.MaxBitrateMultiple ?? SettingsProvider<Talmevel.Media.Properties.Settings>.Default.H264MaxBitrateMultiple));
                    }
                }

                StreamQualityLevelType streamQualityLevelType;
                if (TaskTypeHelpers.PodcastEncodeTaskTypeIds.Contains(this.EncoderTask.TaskType))
                {
                    streamQualityLevelType = StreamQualityLevelType.PodcastOnly;
                }
                else if (this.EncoderTask.TaskType == TaskTypeIds.ViewerEncode)
                {
                    streamQualityLevelType = StreamQualityLevelType.FrontEndStreams;
                }
                else
                {
                    throw new InvalidOperationException($"Unsupported service task type {this.EncoderTask.TaskType}."); // Should not get here.
                }
                List<VideoEncodingTarget> videoEncodingTargets = HlsUtil.VideoTargets(videoEncodingTask.Video.Clone(), this.EncoderTask.MediaQualityLevels, streamQualityLevelType);
                for (int i = 0; i < videoEncodingTargets.Count; ++i)
                {
                    EncodingTarget encoding = new EncodingTarget(id: "video." + i.ToString(), audio: null, video: videoEncodingTargets[i]);
                    result.Encodings.Add(encoding);
                    // Each rendition gets its own M4V named by its bitrate, for example
                    // prefix.1500000.m4v.
                    ContainerTarget outputFile = new ContainerTarget(MediaContainerType.M4v, filename: string.Format("{0}.{1}.m4v", outputPrefix, encoding.Video.Bitrate), new List<string> { encoding.Id }, hlsSegmentDuration: (int)SettingsProvider<Talmevel.Media.Properties.Settings>.Default.HlsSegmentDuration.TotalSeconds);
                    result.Containers.Add(outputFile);
                }
            }

            return result;
        }

        /// <summary>Helper to create or extend layers.</summary>
        /// <param name="layers">A list of existing layers.</param>
        /// <param name="numLayers">The total number of layers required, beginning with zero-th indexed layer.</param>
        private static void EnsureLayersAllocated(List<Layer> layers, int numLayers)
        {
            if (layers is null)
            {
                throw new ApplicationException("Layers should never be null.");
            }

            // Only grows the list. New layers get an empty clip list so callers can add clips
            // straight away.
            while (layers.Count < numLayers)
            {
                Layer newLayer = new Layer();
                newLayer.Clips = new List<Clip>();
                layers.Add(newLayer);
            }
        }

        /// <summary>Create a composition encoder task from a service encode task, to ease the performance of calculations.</summary>
        /// <param name="outputFolder">The output folder.</param>
        /// <param name="encoderTaskMetadata">The encoder task metadata, which could contain unset fields.</param>
        /// <param name="encoderTask">The task request from the service.</param>
        /// <param name="mediaEngine">An interface to MediaBase.</param>
        /// <param name="thumbnailer">The thumbnailer to use.</param>
        /// <param name="audioGainCache">The gain cache to use to look up or cache audio gain values.</param>
        /// <returns>A CompositionEncoderTask.</returns>
        public static CompositionEncoderTask FromEncoderTask(string outputFolder, EncoderTaskMetadata encoderTaskMetadata, EncoderTask encoderTask, IMediaEngine mediaEngine, Thumbnailer thumbnailer, AudioGainCache audioGainCache)
        {
            ChkArg.IsNotNullOrWhiteSpace(outputFolder, nameof(outputFolder));
            ChkArg.IsNotNull(encoderTask, nameof(encoderTask));
            ChkArg.IsNotNull(mediaEngine, nameof(mediaEngine));

            CompositionEncoderTask result = null;

            // Check validity of header data.
            if (TaskTypeHelpers.PodcastEncodeTaskTypeIds.Contains(encoderTask.TaskType))
            {
                // Podcast tasks take their layout from the podcast settings, and viewer tasks
                // always use PrimaryViewer. Any other task type fails here, before any timeline
                // work starts.
                result = new CompositionEncoderTask(encoderTaskMetadata: encoderTaskMetadata, encoderTask: encoderTask, mediaEngine: mediaEngine, outputFolder: outputFolder, compositionLayoutType: CompositionUtil.ToCompositionLayoutType(encoderTask.VideoPodcastSettings.type), audioGainCache: audioGainCache);
            }
            else if (encoderTask.TaskType == TaskTypeIds.ViewerEncode)
            {
                result = new CompositionEncoderTask(encoderTaskMetadata: encoderTaskMetadata, encoderTask: encoderTask, mediaEngine: mediaEngine, outputFolder: outputFolder, compositionLayoutType: CompositionLayoutType.PrimaryViewer, audioGainCache: audioGainCache);
            }
            else
            {
                TaskTypeHelpers.TaskTypeNames.TryGetValue(encoderTask.TaskType, out string taskTypeName);
                // Unknown task types are reported by their number when they have no name.
                taskTypeName = taskTypeName ?? encoderTask.TaskType.ToString();
                throw new NotSupportedException($"Service task type \"{taskTypeName}\" ({encoderTask.TaskType}) is not supported.");
            }

            HashSet<Guid> slideEventTargetIds = new HashSet<Guid>();
            CompositionTimelineElement emptyTimelineElement = null;

            // Copy elements over, so we get timeline continuity checks.
            foreach (var element in encoderTask.TimelineElements)
            {
                CompositionTimelineElement timelineElement = CompositionTimelineElement.From(element, emptyTimelineElement, encoderTask.MediaFiles, mediaEngine, encoderTask.UseCompositionTimelineMathV2, audioGainCache);
                result.TimelineElements.Add(timelineElement);
                // Slide event target ids are collected across all elements, but this method never
                // reads the set.
                slideEventTargetIds.UnionWith(timelineElement.SlideEventTargetIds());
                // Each element is built with the one before it, which is how From can check
                // continuity. The first element gets null.
                emptyTimelineElement = timelineElement;
            }

            // Compute duration.
            if (result.TimelineElements.Count > 0)
            {
                // Begin and End are both inclusive, so a single element spanning 0 to 999 gives a
                // Duration of 1000. With no elements, Duration stays 0.
                result.Duration = result.TimelineElements[result.TimelineElements.Count - 1].End - result.TimelineElements[0].Begin + 1;
            }

            // ContainsAudio only looks at primary audio. Video counts if there is any primary
            // video, secondary video or slide, so a slides-only session still gets a video encode.
            foreach (CompositionTimelineElement timelineElement in result.TimelineElements)
            {
                if (timelineElement.PrimaryAudio != null && timelineElement.PrimaryAudio.Count > 0)
                {
                    result.ContainsAudio = true;
                }
                if ((timelineElement.PrimaryVideo != null && timelineElement.PrimaryVideo.Count > 0) ||
                    (timelineElement.SecondaryVideos != null && timelineElement.SecondaryVideos.Count > 0) ||
                    (timelineElement.Slides != null && timelineElement.Slides.Count > 0))
                {
                    result.ContainsVideo = true;
                }
            }

            return result;
        }

        /// <summary>Add an entry to the map from filename to session, if there isn't already one there.</summary>
        /// <param name="mappedSources">The map from filename to session.</param>
        /// <param name="filename">The filename to add or update.</param>
        /// <returns>The updated or added session, which is guaranteed different from null.</returns>
        private static FileSource MapFileSource(Dictionary<string, FileSource> mappedSources, string filename)
        {
            FileSource result = null;
            if (!mappedSources.TryGetValue(filename, out result))
            {
                // Source ids come from the map's count, so they run s0, s1 and so on in first-seen
                // order. The audio-only image is already in the map, so real files start at s1,
                // and a file used again keeps the id it got first.
                result = new FileSource(id: "s" + mappedSources.Count, filename: filename);
                mappedSources.Add(filename, result);
            }
            return result;

        }

        /// <summary>Write the timeline (in a simple format) for the collection of timeline elements analyzed.</summary>
        public Timeline Timeline()
        {
            VideoSize computedCanvasSize = this.ComputeCanvasSize();
            return this.Timeline(computedCanvasSize, firstSlideSnapInterval: Talmevel.Numerics.Time.Util.TimeSpanToNanos(SettingsProvider<Talmevel.Media.Composition.Properties.Settings>.Default.FirstSlideSnapInterval)); // For the container-driven API, we must impose the FirstSlideHackSnapIn as there is no other encoding.
        }

        /// <summary>Write the timeline (in a simple format) for the collection of timeline elements analyzed.</summary>
        public Timeline Timeline(VideoSize canvasSize, long firstSlideSnapInterval)
        {
            // The canvas is cloned because clip destinations and the timeline's size must not
            // share an object with the caller. canvasSize must not be null here, so the layout
            // types handled in ComputeCanvasSize are the only ones allowed.
            Timeline result = new Timeline(canvasSize: canvasSize.Clone(), duration: this.Duration);
            Dictionary<string, FileSource> mappedSources = new Dictionary<string, FileSource>();
            {
                // Audio only image source.
                {
                    FileSource source = new FileSource(id: Constants.AudioOnlySourceId, filename: CompositionUtil.AudioOnlyImageFile);
                    // The audio-only image is registered before any clip is mapped, so it always
                    // keeps Constants.AudioOnlySourceId rather than a generated id.
                    mappedSources.Add(source.FileName, source);
                }
            }
            if (this.ContainsAudio)
            {
                // Audio layer.
                {
                    Layer audioLayer = new Layer(zOrder: 0, clips: new List<Clip>());
                    result.Layers.Add(audioLayer);
                    foreach (var element in this.TimelineElements)
                    {
                        foreach (Clip clip in element.PrimaryAudioClips())
                        {
                            // Clip.SourceId holds a file name when it arrives and is overwritten
                            // here with the source id, so clips from TimelineElements must not be
                            // mapped twice.
                            clip.SourceId = MapFileSource(mappedSources, clip.SourceId).Id;
                            audioLayer.Clips.Add(clip);
                        }
                    }
                }
            }
            if (this.ContainsVideo)
            {
                if (this.CompositionLayoutType != CompositionLayoutType.AudioOnlyPodcast)
                {
                    if (this.CompositionLayoutType == CompositionLayoutType.PrimaryPodcast || this.CompositionLayoutType == CompositionLayoutType.SecondaryOnlyPodcast || this.CompositionLayoutType == CompositionLayoutType.PictureInPicturePodcast || this.CompositionLayoutType == CompositionLayoutType.SideBySidePodcast || this.CompositionLayoutType == CompositionLayoutType.PrimaryViewer)
                    {
                        // Major layer.
                        Layer majorLayer = new Layer(zOrder: 1, clips: new List<Clip>());
                        result.Layers.Add(majorLayer);
                        // Minor layer.
                        Layer minorLayer = null;
                        if (this.CompositionLayoutType == CompositionLayoutType.PictureInPicturePodcast || this.CompositionLayoutType == CompositionLayoutType.SideBySidePodcast)
                        {
                            minorLayer = new Layer(zOrder: 2, clips: new List<Clip>());
                            result.Layers.Add(minorLayer);
                        }

                        VideoRect allViewableLayout = new VideoRect(canvasSize);
                        VideoRect majorViewableLayout = null;
                        VideoRect minorViewableLayout = null;
                        Align minorViewableAlign = null;
                        if (this.CompositionLayoutType == CompositionLayoutType.SideBySidePodcast)
                        {
                            // Side-by-side gives the major area two thirds of the width, rounded,
                            // and the minor area the rest. A 1280x720 canvas becomes major 853x720
                            // at x=0 and minor 427x720 at x=853.
                            majorViewableLayout = new VideoRect(x: 0, y: 0, width: (int)(0.5 + canvasSize.Width * 2 / 3.0), height: canvasSize.Height);
                            minorViewableLayout = new VideoRect(x: majorViewableLayout.Width, y: 0, width: canvasSize.Width - majorViewableLayout.Width, height: canvasSize.Height);
                            minorViewableAlign = Align.Center();
                        }
                        else if (this.CompositionLayoutType == CompositionLayoutType.PrimaryPodcast || this.CompositionLayoutType == CompositionLayoutType.SecondaryOnlyPodcast || this.CompositionLayoutType == CompositionLayoutType.PictureInPicturePodcast || this.CompositionLayoutType == CompositionLayoutType.PrimaryViewer)
                        {
                            majorViewableLayout = allViewableLayout.Clone();
                            if (this.CompositionLayoutType == CompositionLayoutType.PictureInPicturePodcast)
                            {
                                // The picture-in-picture box is the canvas divided by the scale
                                // factors and pinned to the bottom-right corner. With 1280x720 and
                                // factors of 4, it is 320x180 at (960, 540). A zero factor divides
                                // by zero in double, which gives infinity before the int cast.
                                int wholeHeight = (int)(0.5 + canvasSize.Height / (double)this.EncoderTask.VideoPodcastSettings.pipScaleFactorY);
                                int wholeWidth = (int)(0.5 + canvasSize.Width / (double)this.EncoderTask.VideoPodcastSettings.pipScaleFactorX);
                                int pipHeight = wholeHeight, pipWidth = wholeWidth;
                                minorViewableLayout = new VideoRect(x: canvasSize.Width - wholeWidth, y: canvasSize.Height - wholeHeight, width: pipWidth, height: pipHeight);
                                minorViewableAlign = new Align(horizontal: Media.Layout.HorizontalAlign.Right, vertical: Media.Layout.VerticalAlign.Bottom);
                            }
                        }
                        else
                        {
                            throw new ApplicationException($"Unhandled composition type \"{this.CompositionLayoutType}\".");
                        }

                        // Write rectangles into timeline.
                        foreach (var element in this.TimelineElements)
                        {
                            ViewablePair layouts = element.ViewablePair(this.CompositionLayoutType);
                            if (layouts.Major != null)
                            {
                                VideoRect majorViewableLayoutUsed = majorViewableLayout;
                                // When an element has no minor clips, or the layout has no minor
                                // area, the major clips take the whole canvas instead of leaving
                                // an empty side panel.
                                if (minorViewableLayout == null || layouts.Minor == null || layouts.Minor.Count == 0)
                                {
                                    majorViewableLayoutUsed = allViewableLayout;
                                }
                                foreach (var clip in layouts.Major)
                                {
                                    clip.SourceId = MapFileSource(mappedSources, clip.SourceId).Id;
                                    VideoSize clipSize = clip.RectProjection.Source.Size();
                                    // Destination is computed by fitting the clip into the area's
                                    // size at the origin and then offsetting it by the area's
                                    // position. Keep the fit and the offset together.
                                    clip.RectProjection.Destination = clipSize.ScaleToFitScreen(majorViewableLayoutUsed.Size(), Align.Center());
                                    clip.RectProjection.Destination.X += majorViewableLayoutUsed.X;
                                    clip.RectProjection.Destination.Y += majorViewableLayoutUsed.Y;
                                    majorLayer.Clips.Add(clip);
                                }
                            }
                            if (minorViewableLayout != null && layouts.Minor != null)
                            {
                                foreach (var clip in layouts.Minor)
                                {
                                    clip.SourceId = MapFileSource(mappedSources, clip.SourceId).Id;
                                    VideoSize clipSize = clip.RectProjection.Source.Size();
                                    clip.RectProjection.Destination = clipSize.ScaleToFitScreen(minorViewableLayout.Size(), minorViewableAlign);
                                    clip.RectProjection.Destination.X += minorViewableLayout.X;
                                    clip.RectProjection.Destination.Y += minorViewableLayout.Y;
                                    minorLayer.Clips.Add(clip);
                                }
                            }
                        }
                    }
                    else if (this.CompositionLayoutType == CompositionLayoutType.TiledPodcast)
                    {
                        List<Layer> tiledVideoLayers = new List<Layer>();
                        foreach (var element in this.TimelineElements)
                        {
                            List<List<Clip>> tileableViewables = element.TileViewables(this.EncoderTask.AllowSlidesAndSecondaryInSameSegment);
                            // The layer count only ever grows, so layer i holds the i-th tile of
                            // every element. A segment with fewer tiles leaves the higher layers
                            // without clips for that time.
                            EnsureLayersAllocated(tiledVideoLayers, tileableViewables.Count);
                            // Write rectangles into timeline.
                            Size2D shape = CompositionUtil.TileModeGridShape(tileableViewables.Count); // Number of rows, cols
                            for (int i = 0; i < tileableViewables.Count; ++i)
                            {
                                List<Clip> layout = tileableViewables[i];
                                VideoRect tileRect = canvasSize.TileRect(i, shape.Height, shape.Width);
                                foreach (var clip in layout)
                                {
                                    clip.SourceId = MapFileSource(mappedSources, clip.SourceId).Id;
                                    VideoSize clipSize = clip.RectProjection.Source.Size();
                                    clip.RectProjection.Destination = clipSize.ScaleToFitScreen(tileRect.Size(), Align.Center());
                                    clip.RectProjection.Destination.X += tileRect.X;
                                    clip.RectProjection.Destination.Y += tileRect.Y;
                                    tiledVideoLayers[i].Clips.Add(clip);
                                }
                            }
                        }
                        // The tiled layers are added with their default z-order.
                        // AssignZOrderByListOrder fixes the order later, but only when first-slide
                        // snapping is enabled.
                        result.Layers.AddRange(tiledVideoLayers);
                    }
                    else
                    {
                        throw new Exception($"Cannot create timeline for composition type \"{this.CompositionLayoutType}\".");
                    }


                }

                if (firstSlideSnapInterval > 0)
                {
                    // Z-orders are reassigned from list order first, because the tiled layers and
                    // the first-slide search below compare Layer.ZOrder and need it to match layer
                    // order.
                    result.AssignZOrderByListOrder();

                    // Apply last-minute processing ("first slide hack").
                    List<ClipWithLayer> allClipsInOrder = ClipWithLayer.GetClipsWithLayers(result.Layers, omitNonVisualClips: true, sortByTime: true);

                    // Find first slide.
                    ClipWithLayer firstSlideClip = allClipsInOrder.FirstOrDefault(x => x.Clip.IsImage);
                    if (firstSlideClip != null && firstSlideClip.Clip.TimeProjection.Destination.Begin <= firstSlideSnapInterval)
                    {
                        // Check if there is any video underlying it.  If not, we will snap it to the beginning.  The condition includes that the first slide starts at or before the interval.
                        ClipWithLayer videoBelowFirstSlide = allClipsInOrder.Where(x => x.Layer.ZOrder <= firstSlideClip.Layer.ZOrder).FirstOrDefault(x => x.Clip.HasVideo);
                        if (videoBelowFirstSlide == null || videoBelowFirstSlide.Clip.TimeProjection.Destination.Begin > firstSlideClip.Clip.TimeProjection.Destination.Begin)
                        {
                            firstSlideClip.Clip.TimeProjection.Destination.Begin = 0;
                        }
                    }
                }
            }
            result.Sources.AddRange(mappedSources.Values);
            // Eliminate empty layers and simplify valid layers.
            for (int i = result.Layers.Count - 1; i >= 0; --i)
            {
                Layer layer = result.Layers[i];
                if (layer.Clips == null || layer.Clips.Count == 0)
                {
                    result.Layers.RemoveAt(i);
                }
                else
                {
                    // Clips are simplified, then negative source times are removed, then times are
                    // tightened, and each layer goes through these steps on its own; reordering
                    // the steps changes which clips get merged or trimmed.
                    layer.Clips = CompositionUtil.Simplify(layer.Clips, Constants.TimeTolerance.TimelineSimplify);
                    Clip.EliminateNegativeSourceTimes(layer.Clips);
                    Clip.TightenClipTimes(layer.Clips, Constants.TimeTolerance.TimelineTighten);
                }
            }
            // The timeline is rebased to zero last, after snapping and tightening, so every
            // adjustment above works in the original session times.
            result.StartAtZero();
            return result;
        }
    }
}
