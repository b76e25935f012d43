namespace Talmevel.Media.Ffmpeg.MediaDetector
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    using Talmevel.Common;
    using Talmevel.Common.Media;
    using Talmevel.Common.Media.ObjectModel;
    using Talmevel.Log.Application;
    using Talmevel.Media.MediaDetection;
    using Talmevel.Numerics.Float1;
    using Talmevel.Numerics.Time;
    using Talmevel.Platform;
    using Talmevel.Settings;
    using Talmevel.Shared.Media.ProgressTracking;
    using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

    /// <summary>
    /// Helper to parse provided stdout and stderr into MediaFileContents
    /// </summary>
    public class FfprobePacketDigestor
    {
        /// <summary>
        /// The prefix placed before the packet data in the output stream.
        /// </summary>
        private static readonly string PacketLinePrefix = "packet,";

        /// <summary>
        /// The show_entries clause to use with ffprobe, which specifies the packet fields
        /// that should be written for each packet.
        /// </summary>
        private static readonly string ShowEntriesClause = "packet=pts_time,dts_time,duration_time,size,flags";

        /// <summary>
        /// The PTS of the frame currently parsed by the digestor.
        /// </summary>
        private double currentDefaultPts;

        /// <summary>
        /// The frame duration of the current frame, according to the framerate parsed out of the file.
        /// </summary>
        private double? currentDefaultDuration;

        /// <summary>
        /// Media detection options.
        /// </summary>
        private readonly MediaDetectionOptions mediaDetectionOptions;

        /// <summary>
        /// Flag to indicate if MediaFileContents have been created.
        /// </summary>
        private bool mediaFileContentsCreated = false;

        /// <summary>
        /// The list of observed keyframe times.
        /// </summary>
        private List<TimeSpan> observedKeyframeTimes;

        /// <summary>
        /// The largest time between keyframes observed, if any keyframes found.
        /// </summary>
        private double? observedMaxKeyframeGap;

        /// <summary>
        /// The PTS times of all frames observed in the stream.
        /// </summary>
        /// <remarks>
        /// It may be completely flawed to estimate durations by assuming each sample has a normal duration,
        /// with no gaps between samples and no overlap. This estimation assumes that each frame extends to the
        /// start of the next frame, making the start of an unobserved frame after the last frame equal to
        /// the greatest observed PTS and duration.
        /// 
        /// As we know there are some streams lacking frame durations / timestamps / etc, there's not a solution
        /// we can anticipate that will fix the problem in all cases - we can just make estimations more intelligent
        /// over time, and hope our users have sufficient input data.
        /// </remarks>
        private readonly List<float> observedPts;

        /// <summary>
        /// The PTS of the frame prior to the latest observed keyframe.
        /// </summary>
        private double? observedPtsPriorKeyframe;

        /// <summary>
        /// The observed size, in bytes, of the stream throughout the entire file parse.
        /// </summary>
        private ulong observedSizeBytes = 0;

        /// <summary>
        /// Progress tracker for the packet probe.
        /// </summary>
        private readonly ProgressTracker progressTracker;

        /// <summary>
        /// The stream descriptor for the stream being parsed in the current invocation of ffprobe.
        /// </summary>
        private readonly IStreamDescriptor streamDescriptor;

        #region ObservedXPts

        /// <summary>
        /// The PTS timespan of the frame at the maximum PTS observed among all observed PTS.
        /// </summary>
        private double? observedDurationAtMaxPts = 0;

        /// <summary>
        /// The maximum observed PTS (and prior estimated PTS) for any frame encountered.
        /// </summary>
        private double observedMaxPts = double.NegativeInfinity;

        /// <summary>
        /// The minimum observed PTS (and prior estimated PTS) for any frame encountered.
        /// </summary>
        private double observedMinPts = double.PositiveInfinity;

        #endregion ObservedXPts

        /// <summary>
        /// Gets all data encountered from stdout that was not in the expected packet format.
        /// </summary>
        private readonly StringBuilder stdoutUnparsed = new StringBuilder();

        /// <summary>
        /// Initializes a new instance of the <see cref="FfprobePacketDigestor" /> class.
        /// </summary>
        /// <param name="ffmpegConfig">
        /// The ffmpeg config containing the path to the ffmpeg installation.
        /// </param>
        /// <param name="mediaDetectionOptions">
        /// The media detection options to use for this digestor.
        /// </param>
        /// <param name="streamDescriptor">
        /// The stream descriptor to use for this digestor.
        /// </param>
        /// <param name="progressTracker">
        /// Optional ProgressTracker instance to update as we receive additional information about ffmpeg's progress.
        /// </param>
        private FfprobePacketDigestor(
            FfmpegConfig ffmpegConfig,
            MediaDetectionOptions mediaDetectionOptions,
            IStreamDescriptor streamDescriptor,
            ProgressTracker progressTracker)
        {
            ChkArg.IsNotNull(ffmpegConfig, nameof(ffmpegConfig));
            ChkArg.IsNotNull(mediaDetectionOptions, nameof(mediaDetectionOptions));
            ChkArg.IsNotNull(streamDescriptor, nameof(streamDescriptor));

            this.mediaDetectionOptions = mediaDetectionOptions;
            this.progressTracker = progressTracker;
            this.streamDescriptor = streamDescriptor;

            this.currentDefaultPts = this.streamDescriptor.StartTime ?? 0;
            if (this.streamDescriptor is VideoStreamDescriptor vsd && vsd.Framerate.HasValue && !double.IsNaN(vsd.Framerate.Value))
            {
                // Duration falls back to one frame period when packets carry no duration. A 25 fps
                // stream gives 0.04 s. A NaN rate is skipped so that NaN never becomes the
                // default.
                this.currentDefaultDuration = 1 / vsd.Framerate;
            }

            // The capacity is the descriptor's frame count, with a floor of 1,000 so a missing or
            // small count still avoids repeated regrowth.
            this.observedPts = new List<float>(Math.Max(1_000, this.streamDescriptor.NumFrames ?? 0));

            // The keyframe list stays null unless keyframe times are gathered. Any use of it must
            // be guarded by the same option.
            if (this.mediaDetectionOptions.GatherKeyframeTimes)
            {
                if (streamDescriptor.IsAudio)
                {
                    // For audio the capacity matches the frame count, which allows for every audio
                    // packet being flagged as a keyframe.
                    this.observedKeyframeTimes = new List<TimeSpan>(Math.Max(1_000, this.streamDescriptor.NumFrames ?? 0));
                }
                else if (streamDescriptor.IsVideo)
                {
                    // For video the capacity assumes about one keyframe per eight frames, plus
                    // slack, with a floor of 100. For example, 8,000 frames gives 1,010.
                    this.observedKeyframeTimes = new List<TimeSpan>(Math.Max(100, ((this.streamDescriptor.NumFrames ?? 0) / 8) + 10));
                }
            }
        }

        /// <summary>
        /// Runs ffprobe over the packets of a single stream of the input file and summarizes them into media file contents.
        /// </summary>
        /// <param name="cancellationToken">
        /// Token used to cancel the ffprobe process.
        /// </param>
        /// <param name="inputFile">
        /// The media file to probe.
        /// </param>
        /// <param name="streamDescriptor">
        /// The descriptor of the stream to probe.
        /// </param>
        /// <param name="firstFrameTask">
        /// Task providing the first frame data observed from the file.
        /// </param>
        /// <param name="progressTracker">
        /// Optional ProgressTracker instance to update as packets are received.
        /// </param>
        /// <param name="ffmpegConfig">
        /// The ffmpeg config containing the path to the ffmpeg installation.
        /// </param>
        /// <param name="mediaDetectionOptions">
        /// The media detection options to use.
        /// </param>
        /// <returns>
        /// A MediaFileContents instance filled out as best as possible with the observed data.
        /// </returns>
        public static MediaFileContent Digest(
            CancellationToken cancellationToken,
            string inputFile,
            IStreamDescriptor streamDescriptor,
            Task<FrameDescriptor> firstFrameTask,
            ProgressTracker progressTracker,
            FfmpegConfig ffmpegConfig,
            MediaDetectionOptions mediaDetectionOptions)
        {
            ChkArg.IsNotNull(inputFile, nameof(inputFile));
            ChkArg.IsNotNull(streamDescriptor, nameof(streamDescriptor));
            ChkArg.IsNotNull(firstFrameTask, nameof(firstFrameTask));
            ChkArg.IsNotNull(ffmpegConfig, nameof(ffmpegConfig));
            ChkArg.IsNotNull(mediaDetectionOptions, nameof(mediaDetectionOptions));

            // Backslashes become forward slashes before quoting, so Windows paths reach ffprobe as
            // a single argument.
            string escapedInputFile = TerminalUtil.UnlexArg(inputFile.Replace("\\", "/"));
            FfprobeUtil ffprobeUtil = new FfprobeUtil(ffmpegConfig);
            FfprobePacketDigestor digestor = new FfprobePacketDigestor(ffmpegConfig, mediaDetectionOptions, streamDescriptor, progressTracker);

            // The CSV output puts each packet on one line in the order of ShowEntriesClause.
            // OnStdoutReceived splits on that order, so both must change together.
            string arguments = "-hide_banner -loglevel warning -show_packets -print_format csv"
                + $" -select_streams {streamDescriptor.Index}"
                + " -show_entries " + ShowEntriesClause
                + " " + escapedInputFile;

            // ffprobe is allowed up to 30 minutes. Stdout is streamed line by line into
            // OnStdoutReceived instead of being collected at the end.
            ProcessResult result = new ProcessRunner(
                TimeSpan.FromMinutes(30),
                default(TimeSpan?),
                default(CancellationToken),
                cancellationToken,
                true,
                true,
                digestor.OnStdoutReceived,
                null,
                null).Run(ffprobeUtil.FfprobePath, arguments);

            // A timeout, a cancellation or a non-zero exit throws even though packets may have
            // been parsed, so partial results are never returned.
            if (result.Type != ProcessResultType.Completed || result.ExitCode != 0)
            {
                // Lines that were not packets, such as warnings or error text, replace the process
                // output so that the exception shows them.
                if (digestor.stdoutUnparsed != null && digestor.stdoutUnparsed.Length > 0)
                {
                    result.Output = digestor.stdoutUnparsed.ToString();
                }

                throw new InvalidDataException($"Failed to probe the media file for packet data.\n{result}");
            }

            // This blocks on the first-frame task. A fault in that task surfaces here as an
            // AggregateException.
            return digestor.CreateMediaFileContents(inputFile, firstFrameTask.Result);
        }

        /// <summary>
        /// Persist the provided line of output into the unparsed stdout StringBuilder.
        /// </summary>
        /// <param name="line">
        /// The line of output to save.
        /// </param>
        private void AddLineStdoutUnparsed(string line)
        {
            // The lock guards the builder because the stdout callback and the failure path can
            // both touch it.
            lock (this.stdoutUnparsed)
            {
                if (this.stdoutUnparsed.Length > 0)
                {
                    this.stdoutUnparsed.Append("\n");
                }

                this.stdoutUnparsed.Append(line);
            }
        }

        /// <summary>
        /// Uses the observed frame data and the data parsed out of the first frame to create a media file contents summary.
        /// </summary>
        /// <param name="filename">
        /// The filename of the file probed.
        /// </param>
        /// <param name="firstFrame">
        /// The first frame data observed from the file.
        /// </param>
        /// <returns>
        /// A MediaFileContents instance filled out as best as possible with the observed data.
        /// </returns>
        private MediaFileContent CreateMediaFileContents(string filename, FrameDescriptor firstFrame)
        {
            MediaFileContent contents = null;
            AudioFileContent audioContents = null;
            VideoFileContent videoContents = null;

            AudioStreamDescriptor audioStreamDescriptor = null;
            VideoStreamDescriptor videoStreamDescriptor = null;

            if (this.streamDescriptor.IsAudio)
            {
                contents = audioContents = new AudioFileContent
                {
                    Id = TalmevelGuid.NewGuid(),
                    Type = MediaType.Audio,
                };
                audioStreamDescriptor = this.streamDescriptor as AudioStreamDescriptor;
            }
            else if (this.streamDescriptor.IsVideo)
            {
                contents = videoContents = new VideoFileContent
                {
                    Id = TalmevelGuid.NewGuid(),
                    Type = MediaType.Video,
                };
                videoStreamDescriptor = this.streamDescriptor as VideoStreamDescriptor;
            }
            else
            {
                throw new NotImplementedException("The stream is neither audio nor video.");
            }

            // This overwrites the Id assigned in the initializer, so the returned contents carry
            // this second Guid.
            contents.Id = TalmevelGuid.NewGuid();

            lock (this.observedPts)
            {
                // The method consumes observedPts by sorting and differencing it in place, so a
                // second call would read gaps as timestamps.
                ChkExpect.IsFalse(this.mediaFileContentsCreated, "This method can only be called once.");
                this.mediaFileContentsCreated = true;

                contents.TotalFrames = this.observedPts.Count;
                if (contents.TotalFrames == 0)
                {
                    throw new InvalidDataException("No packets were observed for this stream.");
                }

                // The first frame's packet PTS is preferred over the smallest observed PTS as the
                // start.
                contents.RelativeStart = TimeSpan.FromSeconds(firstFrame?.PacketPtsSeconds ?? this.observedMinPts);
                if (this.observedDurationAtMaxPts.HasValue)
                {
                    // The end is the largest PTS plus that packet's duration. For example, a start
                    // of 0.5, a max PTS of 10.0 and a last duration of 0.04 give a duration of
                    // 9.54 s.
                    contents.Duration = TimeSpan.FromSeconds(this.observedMaxPts + this.observedDurationAtMaxPts.Value) - contents.RelativeStart;
                }
                else if (this.streamDescriptor.Duration.HasValue)
                {
                    // The container's duration is used when the last packet had no duration and no
                    // default frame duration applied.
                    contents.Duration = TimeSpan.FromSeconds(this.streamDescriptor.Duration.Value);
                }
                else
                {
                    // This fallback measures from zero, not from RelativeStart.
                    contents.Duration = TimeSpan.FromSeconds(this.observedMaxPts);
                }

                // Observed bitrate should be easy - just contents size / duration
                contents.Bitrate = (this.observedSizeBytes * 8) / contents.Duration.TotalSeconds;
                contents.Framerate = contents.TotalFrames / contents.Duration.TotalSeconds;

                if (this.observedPts.Count > 1)
                {
                    // Sorting before DiffInPlace turns decode-order PTS into presentation order,
                    // so the differences are gaps between neighbouring frames. Sorting again
                    // orders the gaps so the last one is the largest.
                    this.observedPts.Sort();
                    // After this call the list no longer holds timestamps. Anything that needs PTS
                    // values must read them before this point.
                    Talmevel.Numerics.Float1.Util.DiffInPlace(this.observedPts);
                    this.observedPts.Sort();

                    // Copy the maximum frame gap into the media file contents
                    contents.LargestFrameGap = TimeSpan.FromSeconds(this.observedPts[this.observedPts.Count - 1]);

                    IReadOnlyList<float> frameGaps = this.observedPts;

                    //Grab the quantile from the settings to use for Cumulative calculation
                    float q = (float)SettingsProvider<Talmevel.Media.Ffmpeg.Settings>.Default.EstimationQuantileForIntendedFramerate;

                    // The intended framerate is the reciprocal of the q-quantile frame gap. It
                    // ignores rare long gaps, unlike TotalFrames / Duration. For example, a gap of
                    // 0.04 s at q gives 25 fps.
                    double estimatedFramerate = 1 / TabulatedDistribution.InverseCumulative(frameGaps, q);

                    //The estimated framerate here might be zero or NaN, which we don't want to set
                    if (double.IsNaN(estimatedFramerate) || double.IsInfinity(estimatedFramerate) || estimatedFramerate <= 0)
                    {
                        ApplicationLogger.LogSafe(
                            EventDefinition.MediaDetector_IntendedFramerateWasNonsense,
                            estimatedFramerate,
                            filename ?? "[null]");
                    }
                    else
                    {
                        contents.IntendedFramerate = estimatedFramerate;
                    }
                }

                if (this.streamDescriptor.IsAudio)
                {
                    audioContents.AudioCodecID = audioStreamDescriptor.CodecId;
                    // The first frame's channel count overrides the descriptor's.
                    audioContents.ChannelCount = firstFrame?.Channels ?? audioStreamDescriptor.Channels;
                    audioContents.SampleRateHz = audioStreamDescriptor.SampleRate;

                    if (this.observedKeyframeTimes?.Count > 0)
                    {
                        this.observedKeyframeTimes.TrimExcess();
                        audioContents.NonPersisted = new NonPersistedAudioInfo { KeyFramePts = this.observedKeyframeTimes };
                    }
                }
                else if (this.streamDescriptor.IsVideo)
                {
                    videoContents.VideoCodecFourCC = videoStreamDescriptor.CodecFourCC;
                    videoContents.CodecLevel = videoStreamDescriptor.CodecLevel;
                    videoContents.CodecProfile = videoStreamDescriptor.CodecProfile;
                    videoContents.HasBFrames = videoStreamDescriptor.HasBFrames;
                    videoContents.MetadataFramerate = videoStreamDescriptor.Framerate.HasValue && !double.IsNaN(videoStreamDescriptor.Framerate.Value) ? videoStreamDescriptor.Framerate : null;

                    // Priorities first frame, then video stream descriptor
                    videoContents.Height = firstFrame?.Height ?? videoStreamDescriptor.Height;
                    videoContents.Width = firstFrame?.Width ?? videoStreamDescriptor.Width;
                    videoContents.RotationDegree = videoStreamDescriptor.Tags?.RotationDegree;

                    // Priorities first frame, then video stream descriptor
                    videoContents.PixelAspectRatioX = (int?)(firstFrame?.SampleAspectRatio?.Numerator) ?? (int?)(videoStreamDescriptor.SampleAspectRatio?.Numerator) ?? 1;
                    videoContents.PixelAspectRatioY = (int?)(firstFrame?.SampleAspectRatio?.Denominator) ?? (int?)(videoStreamDescriptor.SampleAspectRatio?.Denominator) ?? 1;

                    if (this.observedMaxKeyframeGap.HasValue)
                    {
                        videoContents.LargestKeyframeGap = TimeSpan.FromSeconds(this.observedMaxKeyframeGap.Value);
                    }

                    // The span from the last keyframe to the end of the stream also counts as a
                    // keyframe gap. It is measured against the absolute end time, RelativeStart plus Duration.
                    if (this.observedPtsPriorKeyframe.HasValue)
                    {
                        TimeSpan durationSinceLastKeyframe = contents.RelativeStart + contents.Duration - TimeSpan.FromSeconds(this.observedPtsPriorKeyframe.Value);
                        if (!videoContents.LargestKeyframeGap.HasValue || durationSinceLastKeyframe > videoContents.LargestKeyframeGap.Value)
                        {
                            videoContents.LargestKeyframeGap = durationSinceLastKeyframe;
                        }
                    }

                    if (this.observedKeyframeTimes?.Count > 0)
                    {
                        this.observedKeyframeTimes.TrimExcess();
                        videoContents.NonPersisted = new NonPersistedVideoInfo { KeyFramePts = this.observedKeyframeTimes };
                    }
                }
                else
                {
                    throw new NotImplementedException("The stream is neither audio nor video.");
                }
            }

            return contents;
        }

        /// <summary>
        /// Ffprobe defined the stream data callback, in which we parse stream information as it is emitted from the media file (in packet form).
        /// </summary>
        /// <param name="sender">
        /// The sender of the stream data.
        /// </param>
        /// <param name="e">
        /// The data received.
        /// </param>
        private void OnStdoutReceived(object sender, DataReceivedEventArgs e)
        {
            // Short circuit just to detect completion
            if (e?.Data == null)
            {
                this.progressTracker?.MarkAsComplete();
                return;
            }

            // Not a packet? Store for use, but we don't actually need this for achieving our primary goals
            if (!e.Data.StartsWith(PacketLinePrefix))
            {
                this.AddLineStdoutUnparsed(e.Data);
                return;
            }

            // We expect the outputs of ffprobe to take the following format
            // "packet,'pts_time','dts_time','duration_time','size','flags'"
            int idxPrefix = PacketLinePrefix.Length;
            int idxA = e.Data.IndexOf(',', idxPrefix);

            if (idxA == -1)
            {
                this.AddLineStdoutUnparsed(e.Data);
                return;
            }

            int idxB = e.Data.IndexOf(',', idxA + 1);
            if (idxB == -1)
            {
                this.AddLineStdoutUnparsed(e.Data);
                return;
            }

            int idxC = e.Data.IndexOf(',', idxB + 1);
            if (idxC == -1)
            {
                this.AddLineStdoutUnparsed(e.Data);
                return;
            }

            int idxD = e.Data.IndexOf(',', idxC + 1);
            if (idxD == -1)
            {
                this.AddLineStdoutUnparsed(e.Data);
                return;
            }

            string strPts = e.Data.Substring(idxPrefix, idxA - idxPrefix);
            string strDuration = e.Data.Substring(idxB + 1, idxC - idxB - 1);
            string strSize = e.Data.Substring(idxC + 1, idxD - idxC - 1);

            // This is an edge case, but the logs imply it may be possible.
            if (strPts.Length == 0 || strDuration.Length == 0 || strSize.Length == 0)
            {
                this.AddLineStdoutUnparsed(e.Data);
                return;
            }

            // Sometimes with Audio, PTS is not set. The fallback goes to DTS (Decoder Timestamp).
            if (strPts.Equals("N/A", StringComparison.OrdinalIgnoreCase))
            {
                // When PTS is N/A, DTS (the decode timestamp) takes its place. If DTS is also N/A,
                // pts stays NaN and is estimated below.
                strPts = e.Data.Substring(idxA + 1, idxB - idxA - 1);
            }

            // Support partial parsing over throwing at this data point
            double pts = double.NaN;
            // A TryParse failure leaves pts at 0, not NaN, so the guard on this line is what keeps
            // bad text out of the data.
            if (!strPts.Equals("N/A", StringComparison.OrdinalIgnoreCase) && !double.TryParse(strPts, NumberStyles.Float, CultureInfo.InvariantCulture, out pts))
            {
                this.AddLineStdoutUnparsed(e.Data);
                return;
            }

            // Support partial parsing over throwing at this data point
            double duration = double.NaN;
            if (!strDuration.Equals("N/A", StringComparison.OrdinalIgnoreCase) && !double.TryParse(strDuration, NumberStyles.Float, CultureInfo.InvariantCulture, out duration))
            {
                this.AddLineStdoutUnparsed(e.Data);
                return;
            }

            // If we were unable to parse duration, and our demux/codec/framerate allows it, estimate the duration using defaults
            if (double.IsNaN(duration) && this.currentDefaultDuration.HasValue)
            {
                duration = this.currentDefaultDuration.Value;
            }

            // Packet size (in bytes)
            if (!int.TryParse(strSize, out int packetSize) || packetSize <= 0)
            {
                this.AddLineStdoutUnparsed(e.Data);
                return;
            }

            // idxD+1 is packet keyframe status. If true, data appends a 'K' in this position.
            int idxE = idxD + 1;
            // The flags field starts with K for keyframes. Only its first character is tested.
            bool isKeyframe = idxE < e.Data.Length && e.Data[idxE] == 'K';

            lock (this.observedPts)
            {
                // If PTS is not set, the fallback is to add the estimated duration to the prior PTS
                if (double.IsNaN(pts))
                {
                    // Missing PTS is extrapolated from the previous PTS, or from the stream start
                    // for the first packet. If no duration is available either, the whole probe
                    // fails.
                    if (double.IsNaN(duration))
                    {
                        throw new InvalidDataException("Cannot estimate PTS without duration information.");
                    }

                    this.currentDefaultPts = pts = this.currentDefaultPts + duration;
                }

                // The value is stored as float to save memory. Long streams lose sub-millisecond
                // precision in the frame-gap statistics.
                this.observedPts.Add((float)pts);
                this.currentDefaultPts = pts;

                if (pts < this.observedMinPts)
                {
                    this.observedMinPts = pts;
                }

                if (pts > this.observedMaxPts)
                {
                    this.observedMaxPts = pts;
                    // The duration is tied to the current maximum PTS. A packet at the maximum
                    // with unknown duration makes the end fall back to other sources.
                    this.observedDurationAtMaxPts = double.IsNaN(duration) ? default(double?) : duration;
                }

                this.observedSizeBytes += (uint)packetSize;
                if (isKeyframe)
                {
                    if (this.mediaDetectionOptions.GatherKeyframeTimes)
                    {
                        this.observedKeyframeTimes.Add(Talmevel.Numerics.Time.Util.TimeSpanFromSeconds(pts));
                    }

                    if (this.streamDescriptor.IsVideo)
                    {
                        if (this.observedPtsPriorKeyframe.HasValue)
                        {
                            // duration is reused here to hold the keyframe gap. It is only needed
                            // before this point.
                            duration = pts - this.observedPtsPriorKeyframe.Value;

                            if (!this.observedMaxKeyframeGap.HasValue || duration > this.observedMaxKeyframeGap.Value)
                            {
                                this.observedMaxKeyframeGap = duration;
                            }
                        }

                        this.observedPtsPriorKeyframe = pts;
                    }
                }

                // Progress assumes 1,000 frames when the frame count is unknown. It is clamped, so
                // overshooting the count is harmless.
                this.progressTracker?.ClampAndSetProgress(
                    (this.observedPts.Count) / (double)(this.streamDescriptor.NumFrames ?? 1_000));
            }
        }
    }
}
