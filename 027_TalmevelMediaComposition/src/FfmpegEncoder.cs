/*
 * Converts one media input into every requested output by running ffmpeg once per output config,
 * in order, each with its own progress tracker. Audio histogram configs go to
 * CreateAudioHistogram, which runs ffmpeg with an astats filter and turns the printed RMS levels
 * into one byte per bin. Every other config gets a command line built from InputArguments and
 * OutputArguments (plus AppendVideoEncode for encodes) and is run by RunFfmpeg, which reads
 * progress and errors from stderr. For a piped input, the audio is decoded once to a temporary WAV
 * that all audio encodes share, and that WAV is deleted when the loop ends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Talmevel.Common;
using Talmevel.Common.Media;
using Talmevel.Media.Common.Encoding;
using Talmevel.Media.Ffmpeg;
using Talmevel.Platform;
using Talmevel.Settings;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Int2Size = Talmevel.Numerics.Int2.Size;

namespace Talmevel.Media.Composition
{
    /// <summary>
    /// The media engine's encoder: each output config becomes one ffmpeg run over the input file (H.264 and AAC encodes,
    /// video remuxes, audio histograms). Progress comes from the time ffmpeg reports against the input's duration.
    /// </summary>
    public class FfmpegEncoder : IEncoder
    {
        public FfmpegConfig FfmpegConfig { get; }

        private FfmpegUtil FfmpegUtil { get; }

        public FfmpegEncoder(FfmpegConfig ffmpegConfig)
        {
            FfmpegConfig = ffmpegConfig;
            // Every run takes the ffmpeg executable path from this helper, which is built from the
            // same config.
            FfmpegUtil = new FfmpegUtil(ffmpegConfig);
        }

        /// <summary>
        /// Writes every output and returns their paths, in the order of the configs.
        /// </summary>
        public IEnumerable<string> ConvertToCanonical(MediaInputConfig mediaInput, IEnumerable<IMediaOutputConfig> mediaOutputConfigs, IProgressNodeBuilder progressBuilder, CancellationToken token)
        {
            ChkArg.IsNotNull(mediaInput, nameof(mediaInput));
            ChkArg.IsNotNull(mediaInput.File, $"{nameof(mediaInput)}.{nameof(mediaInput.File)}");
            ChkArg.FileExists(mediaInput.File.Location);
            ChkArg.IsNotNullOrEmpty(mediaOutputConfigs, nameof(mediaOutputConfigs));

            var configs = mediaOutputConfigs.ToList();
            // Each config gets its own tracker up front. With no builder the list holds nulls, and
            // every progress call goes through ?. so it is skipped.
            var trackers = configs.Select(c => progressBuilder?.CreateTracker(1)).ToList();
            var outputs = new List<string>();
            string decodedAudio = null;
            try
            {
                for (int i = 0; i < configs.Count; ++i)
                {
                    // Cancellation is checked between outputs, and each ffmpeg run is also given
                    // the token.
                    token.ThrowIfCancellationRequested();
                    IMediaOutputConfig config = configs[i];
                    // Creates the output folder so that it exists before ffmpeg writes to it.
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(config.OutputFilePath)));
                    if (config is AudioHistogramOutputConfig)
                    {
                        CreateAudioHistogram(mediaInput.File, config.OutputFilePath, trackers[i], token);
                    }
                    else
                    {
                        string input = mediaInput.File.Location;
                        // A piped input is read once, front to back: the encode takes the audio as it was decoded in one
                        // pass, and never seeks in the source.
                        if (mediaInput.PipeInput && config is AudioEncodeOutputConfig)
                        {
                            // The ?? means the audio is decoded at most once, and the WAV is named
                            // after the first audio output. For example, with AAC outputs a.m4a
                            // and b.m4a, both are encoded from a.m4a.input.wav.
                            decodedAudio = decodedAudio ?? DecodeAudio(input, config.OutputFilePath + ".input.wav", token);
                            input = decodedAudio;
                        }
                        RunFfmpeg(InputArguments(mediaInput, input) + " " + OutputArguments(mediaInput, config), mediaInput.File, trackers[i], token);
                    }
                    // The tracker ends at complete even when ffmpeg's last reported time fell
                    // short of the duration.
                    trackers[i]?.MarkAsComplete();
                    outputs.Add(config.OutputFilePath);
                }
            }
            finally
            {
                // Because this is a finally block, the temporary WAV is also removed when a run
                // throws or is cancelled.
                if (decodedAudio != null)
                {
                    File.Delete(decodedAudio);
                }
            }
            return outputs;
        }

        /// <summary>
        /// Writes the audio histogram of the source's first audio track: one byte per bin of
        /// MediaConstants.AudioHistogramBinDuration, the bin's RMS amplitude against full scale, scaled to
        /// MediaConstants.AudioHistogramMaxRmsAmplitude. The audio is measured mono at the HistogramInputHz rate.
        /// </summary>
        public void CreateAudioHistogram(MediaFile sourceFile, string outputHistFile, IProgressNodeBuilder progressBuilder, CancellationToken token = default)
        {
            ProgressTracker tracker = progressBuilder?.CreateTracker(1);
            CreateAudioHistogram(sourceFile, outputHistFile, tracker, token);
            tracker?.MarkAsComplete();
        }

        private void CreateAudioHistogram(MediaFile sourceFile, string outputHistFile, ProgressTracker tracker, CancellationToken token)
        {
            ChkArg.IsNotNull(sourceFile, nameof(sourceFile));
            ChkArg.FileExists(sourceFile.Location);
            ChkArg.IsNotNullOrWhiteSpace(outputHistFile, nameof(outputHistFile));

            var settings = SettingsProvider<Talmevel.Media.Ffmpeg.Settings>.Default;
            // Sets the number of samples in one bin. For example, at 8000 Hz with 0.1 s bins, each
            // bin holds 800 samples.
            int samplesPerBin = (int)Math.Round(settings.HistogramInputHz * MediaConstants.AudioHistogramBinDuration.TotalSeconds);
            // Progress is the time ffmpeg prints divided by this duration. When the duration is
            // zero, progress parsing is skipped.
            double duration = sourceFile.GetLongestTrackDuration().TotalSeconds;
            var amplitudes = new List<byte>();
            var errors = new StringBuilder();

            // ffmpeg prints each bin as "frame:N pts:P pts_time:T" followed by "lavfi.astats.Overall.RMS_level=dB".
            System.Diagnostics.DataReceivedEventHandler onOutput = (sender, e) =>
            {
                string line = e.Data;
                if (line == null)
                {
                    return;
                }
                if (line.StartsWith("lavfi.astats.Overall.RMS_level="))
                {
                    string level = line.Substring(line.IndexOf('=') + 1);
                    double db;
                    // Converts dB to linear amplitude with 10^(dB/20), so -6 dB gives about 0.5 of
                    // full scale. A level that doesn't parse counts as silence.
                    double rms = double.TryParse(level, NumberStyles.Float, CultureInfo.InvariantCulture, out db) ? Math.Pow(10, db / 20) : 0;
                    // Output events can arrive on another thread, so the list is only touched
                    // under a lock.
                    lock (amplitudes)
                    {
                        // Clamping keeps levels above full scale at the maximum and stops negative
                        // values before the cast to byte.
                        amplitudes.Add((byte)Math.Max(0, Math.Min(MediaConstants.AudioHistogramMaxRmsAmplitude, Math.Round(rms * MediaConstants.AudioHistogramMaxRmsAmplitude))));
                    }
                }
                else if (tracker != null && duration > 0 && line.StartsWith("frame:"))
                {
                    int at = line.IndexOf("pts_time:");
                    double time;
                    // The offset of 9 skips the text "pts_time:".
                    if (at >= 0 && double.TryParse(line.Substring(at + 9), NumberStyles.Float, CultureInfo.InvariantCulture, out time))
                    {
                        tracker.ClampAndSetProgress(time / duration);
                    }
                }
            };
            System.Diagnostics.DataReceivedEventHandler onError = (sender, e) => { if (e.Data != null) lock (errors) errors.AppendLine(e.Data); };

            // The audio is resampled to mono, grouped by asetnsamples into frames of samplesPerBin
            // samples (p=0 leaves the last one short, without padding), and measured by astats
            // with reset=1 so that each frame is measured alone. ametadata then prints one RMS
            // line per frame to stdout.
            string filter = $"aformat=sample_rates={settings.HistogramInputHz}:channel_layouts=mono,asetnsamples=n={samplesPerBin}:p=0,"
                + "astats=metadata=1:reset=1,ametadata=mode=print:key=lavfi.astats.Overall.RMS_level:file=-";
            // Only the first audio track (0:a:0) is measured. The null muxer discards the decoded
            // audio, and the runner also gets the configured maximum extraction duration.
            var result = new ProcessRunner(settings.MaximumHistogramExtractionDuration, token, onOutput, onError).Run(
                FfmpegUtil.FfmpegEncodePath,
                $"-hide_banner -nostats -loglevel error -i {TerminalUtil.UnlexArg(sourceFile.Location)} -map 0:a:0 -vn -af \"{filter}\" -f null -");
            if (result.ExitCode != 0)
            {
                throw new InvalidOperationException($"ffmpeg failed to measure the audio histogram of {sourceFile.Location}: {errors}");
            }

            // The file is written only after ffmpeg exits with code 0, so a failed run leaves no
            // histogram.
            File.WriteAllBytes(outputHistFile, amplitudes.ToArray());
        }

        private static string InputArguments(MediaInputConfig mediaInput, string input)
        {
            // +discardcorrupt has to come before -i for it to apply to this input.
            return (mediaInput.DiscardCorruptPackets ? "-fflags +discardcorrupt " : "") + "-i " + TerminalUtil.UnlexArg(input);
        }

        private string OutputArguments(MediaInputConfig mediaInput, IMediaOutputConfig config)
        {
            var args = new StringBuilder();
            if (config is VideoRemuxOutputConfig remux)
            {
                // A Motion JPEG source is re-encoded to H.264 when ConvertMotionJpeg is set. Any
                // other source is stream-copied.
                bool encode = mediaInput.ConvertMotionJpeg && mediaInput.File.VideoContents?.FirstOrDefault()?.VideoCodecFourCC == Talmevel.Shared.Media.VideoCodecTypes.MJPG;
                args.Append("-map 0:v:0 -an ").Append(encode ? "-c:v libx264 -pix_fmt yuv420p" : "-c:v copy");
                if (remux.ForceH264ToAnnexB)
                {
                    args.Append(" -bsf:v h264_mp4toannexb");
                }
            }
            else if (config is VideoH264EncodeOutputConfig h264)
            {
                // An H.264 config passes its own CABAC and B-frame flags. The generic video config
                // below passes false for both, so it encodes with the baseline profile.
                AppendVideoEncode(args, mediaInput, h264.TargetBitrate, h264.MaxBitrate, h264.Resolution, h264.ImageResizeMode, h264.GopDuration, h264.Framerate, h264.CabacEnabled, h264.BFramesEnabled);
            }
            else if (config is VideoEncodeOutputConfig video)
            {
                AppendVideoEncode(args, mediaInput, video.TargetBitrate, video.MaxBitrate, video.Resolution, video.ImageResizeMode, video.GopDuration, video.Framerate, false, false);
            }
            else if (config is AudioEncodeOutputConfig audio)
            {
                args.Append($"-map 0:a:0 -vn -c:a aac -b:a {audio.TargetBitrate}");
                if (audio.Channels.HasValue)
                {
                    args.Append($" -ac {audio.Channels.Value}");
                }
                if (audio.Frequency.HasValue)
                {
                    args.Append($" -ar {audio.Frequency.Value}");
                }
                if (audio.AdjustAudioTimestamps)
                {
                    args.Append(" -af aresample=async=1");
                }
            }
            else
            {
                // Histogram configs never reach this method, because ConvertToCanonical handles
                // them first.
                throw new NotSupportedException($"Output configuration {config.GetType().Name} is not supported.");
            }

            if (mediaInput.FixEncodingOffsets)
            {
                // make_zero shifts the timestamps so the output starts at zero.
                args.Append(" -avoid_negative_ts make_zero");
            }
            // The quoted output path goes last, since ffmpeg treats the final argument as the
            // output.
            return args.Append(" ").Append(TerminalUtil.UnlexArg(config.OutputFilePath)).ToString();
        }

        private static void AppendVideoEncode(StringBuilder args, MediaInputConfig mediaInput, int bitrate, int maxBitrate, System.Drawing.Size resolution, ResizeMode resizeMode, TimeSpan gopDuration, double? framerate, bool cabac, bool bframes)
        {
            // The frame rate comes from the config, else from the first video track, else 30. With
            // a 2 s GOP at 29.97 fps, gopFrames is round(59.94) = 60. Max(1, ...) keeps the GOP at
            // one frame or more.
            double rate = framerate ?? mediaInput.File.VideoContents?.FirstOrDefault()?.Framerate ?? 30;
            int gopFrames = Math.Max(1, (int)Math.Round(gopDuration.TotalSeconds * rate));
            // Main profile is chosen whenever CABAC or B-frames are wanted, because baseline
            // allows neither. maxrate and bufsize are never below the target bitrate. Setting
            // keyint_min equal to the GOP length and sc_threshold to 0 keeps keyframes at a fixed
            // spacing.
            args.Append("-map 0:v:0 -an -c:v libx264 -pix_fmt yuv420p")
                .Append(cabac || bframes ? " -profile:v main" : " -profile:v baseline")
                .Append(cabac ? " -coder 1" : " -coder 0")
                .Append(" -bf ").Append(bframes ? 3 : 0)
                .Append($" -b:v {bitrate} -maxrate {Math.Max(bitrate, maxBitrate)} -bufsize {Math.Max(bitrate, maxBitrate)}")
                .Append($" -g {gopFrames} -keyint_min {gopFrames} -sc_threshold 0")
                .Append(" -vf \"").Append(FfmpegUtil.ResizeClause(new Int2Size(resolution.Width, resolution.Height), resizeMode)).Append("\"");
            // Without -r the output keeps the source frame rate, while the GOP length above still
            // uses the rate found for it.
            if (framerate.HasValue)
            {
                args.Append(" -r ").Append(framerate.Value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Decodes the first audio track of the input to PCM in a WAV file beside the output.
        /// </summary>
        private string DecodeAudio(string input, string wavFile, CancellationToken token)
        {
            // The decode runs with no source and no tracker, so it reports no progress. pcm_s16le
            // is 16-bit little-endian PCM.
            RunFfmpeg($"-i {TerminalUtil.UnlexArg(input)} -map 0:a:0 -vn -c:a pcm_s16le {TerminalUtil.UnlexArg(wavFile)}", null, null, token);
            return wavFile;
        }

        private void RunFfmpeg(string arguments, MediaFile source, ProgressTracker tracker, CancellationToken token)
        {
            // With no source the duration is zero.
            TimeSpan duration = source?.GetLongestTrackDuration() ?? TimeSpan.Zero;
            var errors = new StringBuilder();
            System.Diagnostics.DataReceivedEventHandler onError = (sender, e) =>
            {
                if (e.Data == null)
                {
                    return;
                }
                FfmpegProgress progress;
                // Stderr lines that parse as progress move the tracker, and all other lines are
                // collected for the error message.
                if (FfmpegProgress.TryParse(e.Data, duration, out progress))
                {
                    tracker?.ClampAndSetProgress(progress.PercentComplete / 100);
                }
                else
                {
                    lock (errors) errors.AppendLine(e.Data);
                }
            };

            // -y overwrites an existing output. A null limit passes no maximum duration to the
            // runner, only the token.
            var result = new ProcessRunner(null, token, stderrHandler: onError).Run(FfmpegUtil.FfmpegEncodePath, "-y -hide_banner " + arguments);
            if (result.ExitCode != 0)
            {
                throw new InvalidOperationException($"ffmpeg failed ({result.ExitCode}): {arguments}\n{errors}");
            }
        }
    }
}
