using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Common.Media;
using Talmevel.Log.Common;
using Talmevel.Platform;
using Talmevel.Shared.Media.ProgressTracking;

namespace Talmevel.Media.Ffmpeg
{
    public class FfmpegWrapper
    {
        /// <summary>
        /// Handles running ffprobe.
        /// </summary>
        private FfprobeUtil FfprobeUtil
        {
            get;
        }

        /// <summary>
        /// Handles running ffmpeg.
        /// </summary>
        private FfmpegUtil FfmpegUtil
        {
            get;
        }

        /// <summary>
        /// FFMPEG object model
        /// </summary>
        public FfmpegConfig FfmpegConfig
        {
            get;
        }

        /// <summary>
        /// Constructor for the Ffmpeg wrapper class
        /// </summary>
        /// <param name="ffmpegConfig">The FFMPEG configuration</param>
        public FfmpegWrapper(FfmpegConfig ffmpegConfig)
        {
            this.FfmpegConfig = ffmpegConfig;
            this.FfprobeUtil = new FfprobeUtil(ffmpegConfig);
            this.FfmpegUtil = new FfmpegUtil(ffmpegConfig);
        }

        /// <summary>
        /// Probe the file for stream info. Will throw if the file does not have audio or video.
        /// </summary>
        /// <param name="inputPath">Full (non-UNC) path to the file to check.</param>
        /// <returns>Tuple where first item is hasAudio and second item is hasVideo.</returns>
        public (bool hasAudio, bool hasVideo) ProbeMediaFileForAudioAndVideo(string inputPath)
        {
            ChkArg.IsTrue(File.Exists(inputPath), "Input file must exist");
            ChkArg.IsFalse(inputPath.StartsWith(@"\\") || inputPath.StartsWith(@"//"), "Input path must not be a UNC path");

            var file = Path.GetFileName(inputPath);
            var folder = Path.GetDirectoryName(inputPath);

            var hasVideo = false;

            var runner = new ProcessRunner(TimeSpan.FromMinutes(5));
            // ffmpeg runs with the input folder as its working directory and only the file name as
            // an argument, which is why UNC paths are refused above.
            var result = runner.Run(this.FfprobeUtil.FfprobePath, $"-v error -i {QuoteArgument(file)} -show_streams", folder);
            if (result.Type != ProcessResultType.Success || result.ExitCode != 0)
            {
                throw new InvalidOperationException($"Media probe failed.\n{result}");
            }

            // The output is searched for codec_type lines in -show_streams output. The
            // case-insensitive match avoids depending on exact casing.
            var hasAudio = result.Output.IndexOf("codec_type=audio", 0, StringComparison.OrdinalIgnoreCase) >= 0;
            hasVideo = result.Output.IndexOf("codec_type=video", 0, StringComparison.OrdinalIgnoreCase) >= 0;

            return (hasAudio, hasVideo);
        }

        /// <summary>
        /// Probe the file for bitrate.
        /// </summary>
        /// <param name="inputMediaPath">Full (non-UNC) path to the file to check.</param>
        /// <returns>The bit rate value of the media file</returns>
        public string ProbeMediaFileForBitRate(string inputMediaPath)
        {
            ChkArg.IsTrue(File.Exists(inputMediaPath), "Input file must exist");
            ChkArg.IsFalse(inputMediaPath.StartsWith(@"\\") || inputMediaPath.StartsWith(@"//"), "Input path must not be a UNC path");

            var file = Path.GetFileName(inputMediaPath);
            var folder = Path.GetDirectoryName(inputMediaPath);

            var runner = new ProcessRunner(TimeSpan.FromMinutes(1));

            // ffprobe -v error -i "video.mp4" -show_format
            // filter and look for bit_rate=910722
            var result = runner.Run(this.FfprobeUtil.FfprobePath, $"-v error -i {QuoteArgument(file)} -show_format", folder);

            // The null-output check comes first, because the regex match below would throw on a
            // null output.
            if (result.Type != ProcessResultType.Success || result.ExitCode != 0 || result.Output == null)
            {
                throw new InvalidOperationException($"Bitrate extraction failed.\n{result}");
            }

            // This takes the digits after the first bit_rate= line. \d{0,9} can match zero digits,
            // so a value such as bit_rate=N/A gives an empty string, and anything longer than nine
            // digits is cut off.
            var regex = new Regex("(?<=bit_rate=)\\d{0,9}");
            var match = regex.Match(result.Output);
            ChkExpect.IsTrue(match.Success, "Bitrate extraction failed.\n{0}", result);

            return match.Value;
        }

        /// <summary>
        /// Extract the audio and video from source media and place them in the specified paths.
        /// </summary>
        /// <param name="inputMP4Path">Full (non-UNC) path to the input media. Cannot be null. Must exist.</param>
        /// <param name="finalOutputM4APath">Full (non-UNC) path to the audio-only output. Can be null, which indicates that this file should not be generated.</param>
        /// <param name="finalOutputM4VPath">Full (non-UNC) path to the video-only output. Can be null, which indicates that this file should not be generated.</param>
        /// <param name="forceVideoBitstreamToAnnexB">Set to true to force annex-b video. Old ffmpeg versions did not need this.</param>
        public void SplitMp4ToM4AV(string inputMP4Path, string finalOutputM4APath, string finalOutputM4VPath, bool forceVideoBitstreamToAnnexB)
        {
            ChkArg.IsTrue(File.Exists(inputMP4Path), "Input file must exist");
            ChkArg.IsFalse(inputMP4Path.StartsWith(@"\\") || inputMP4Path.StartsWith(@"//"), "Input path must not be a UNC path");

            var file = Path.GetFileName(inputMP4Path);
            var folder = Path.GetDirectoryName(inputMP4Path);

            // Run once for the audio, and once for the video

            // ffmpeg -i input-1.mp4 -qscale 1 -vn -c copy -f mp4 extract.m4a
            // https://trac.ffmpeg.org/wiki/FFmpegCodecHowTo#Signalingencoder-setbitratemode
            if (!string.IsNullOrEmpty(finalOutputM4APath))
            {
                ChkArg.IsFalse(File.Exists(finalOutputM4APath), "Output M4A file must not exist");

                // Name a temp file. If ffmpeg crashes it dumps the file anyway in the folder.
                var tempPath = Path.Combine(folder, TalmevelGuid.NewGuid().ToString() + ".m4a");

                var runner = new ProcessRunner(TimeSpan.FromMinutes(30));
                var result = runner.Run(this.FfmpegUtil.FfmpegTalmevelPath, $"-i {QuoteArgument(file)} -vn -c:a copy {QuoteArgument(Path.GetFileName(tempPath))}", folder);
                if (result.Type != ProcessResultType.Success || result.ExitCode != 0)
                {
                    throw new InvalidOperationException($"Audio extraction failed.\n{result}");
                }

                // File.Move throws if the destination appeared while ffmpeg was running, since the
                // existence check was done earlier.
                File.Move(tempPath, finalOutputM4APath);
            }

            // ffmpeg -i input-1.mp4 -c:v copy -an extract.m4v
            if (!string.IsNullOrEmpty(finalOutputM4VPath))
            {
                ChkArg.IsFalse(File.Exists(finalOutputM4VPath), "Output M4V file must not exist");

                // Name a temp file. If ffmpeg crashes it dumps the file anyway in the folder.
                var tempPath = Path.Combine(folder, TalmevelGuid.NewGuid().ToString() + ".m4v");

                // This turns length-prefixed H.264 into the Annex B start-code form. When it is
                // off, the empty string just leaves an extra space in the arguments.
                var bitstreamFilterArgs = forceVideoBitstreamToAnnexB ? "-bsf:v h264_mp4toannexb" : string.Empty;

                var runner = new ProcessRunner(TimeSpan.FromMinutes(30));
                var result = runner.Run(this.FfmpegUtil.FfmpegTalmevelPath, $"-i {QuoteArgument(file)} -an -c:v copy {bitstreamFilterArgs} {QuoteArgument(Path.GetFileName(tempPath))}", folder);
                if (result.Type != ProcessResultType.Success || result.ExitCode != 0)
                {
                    throw new InvalidOperationException($"Video extraction failed.\n{result}");
                }

                File.Move(tempPath, finalOutputM4VPath);
            }
        }

        /// <summary>
        /// Extract the audio and video from source DASH/HLS manifest and place them in the specified paths.
        /// </summary>
        /// <param name="inputMediaPath">Full (non-UNC) path to the input media. Cannot be null or whitespace. Must exist.</param>
        /// <param name="finalOutputM4VPath">Full (non-UNC) path to the video-only output. Can be null or empty, which indicates that this file should not be generated.</param>
        /// <param name="finalOutputM4APath">Full (non-UNC) path to the audio-only output. Can be null or empty, which indicates that this file should not be generated.</param>
        /// <param name="disableMuxDelay">True to run ffmpeg with -shortest and -use_editlist 0.</param>
        public void RemuxHLSToMP4(string inputMediaPath, string finalOutputM4VPath, string finalOutputM4APath, bool disableMuxDelay)
        {
            ChkArg.IsTrue(File.Exists(inputMediaPath), "Input M3U8 must exist");

            string intermediateMp4Path = null;

            try
            {
                ChkArg.IsFalse(inputMediaPath.StartsWith(@"\\") || inputMediaPath.StartsWith(@"//"), "Input path must not be a UNC path");

                var folder = Path.GetDirectoryName(inputMediaPath);
                var muxArgs = disableMuxDelay ? "-shortest -use_editlist 0" : "";

                if (disableMuxDelay)
                {
                    // The intermediate file has a fixed name, so two calls on the same folder at
                    // once collide. The check below fails instead of overwriting a file that is
                    // still in use.
                    var outputMP4Path = Path.Combine(folder, "ffmpeg_intermediary_output_temp.mp4");

                    ChkExpect.IsFalse(File.Exists(outputMP4Path), nameof(outputMP4Path));
                    intermediateMp4Path = outputMP4Path;

                    var intermediateRunner = new ProcessRunner(TimeSpan.FromHours(2));
                    // This pass rewrites the playlist into one MP4 with -shortest and no edit
                    // list, so both extractions below read timing-aligned streams. aac_adtstoasc
                    // converts the ADTS AAC found in HLS segments into the form MP4 needs.
                    var intermediateResult = intermediateRunner.Run(this.FfmpegUtil.FfmpegTalmevelPath, $"-i {QuoteArgument(Path.GetFileName(inputMediaPath))} -c:v copy -c:a copy -bsf:a aac_adtstoasc {muxArgs} {QuoteArgument(Path.GetFileName(outputMP4Path))}", folder);
                    if (intermediateResult.Type != ProcessResultType.Success || intermediateResult.ExitCode != 0)
                    {
                        throw new InvalidOperationException($"Intermediary MP4 generation failed.\n{intermediateResult}");
                    }

                    // From here on the extractions read the intermediate MP4 instead of the
                    // playlist. muxArgs are still applied to them as well.
                    inputMediaPath = outputMP4Path;
                    intermediateMp4Path = outputMP4Path;
                }

                // ffprobe to check for audio and video
                var mediaDescriptor = new MediaDetector.ShowStreams(FfmpegConfig).Execute(inputMediaPath, CancellationToken.None);
                bool hasAudio = mediaDescriptor.HasAudio;
                bool hasVideo = mediaDescriptor.HasVideo;

                // ffmpeg -i input-1.m3u8 -qscale 1 -vn -c copy -f mp4 extract.m4a
                if (!string.IsNullOrWhiteSpace(finalOutputM4APath) && hasAudio)
                {
                    // These temp names are fixed, so a temp file left behind by a failed run makes
                    // later calls in this folder fail the check below until it is removed.
                    var outputM4APath = Path.Combine(folder, "ffmpeg_output_temp.m4a");

                    ChkExpect.IsFalse(File.Exists(outputM4APath), nameof(outputM4APath));
                    ChkArg.IsFalse(File.Exists(finalOutputM4APath), "Output M4A file must not exist");

                    var runner = new ProcessRunner(TimeSpan.FromMinutes(30));
                    var result = runner.Run(this.FfmpegUtil.FfmpegTalmevelPath, $"-i {QuoteArgument(Path.GetFileName(inputMediaPath))} -vn -c:a copy -bsf:a aac_adtstoasc {muxArgs} {QuoteArgument(Path.GetFileName(outputM4APath))}", folder);
                    if (result.Type != ProcessResultType.Success || result.ExitCode != 0)
                    {
                        throw new InvalidOperationException($"Audio extraction failed.\n{result}");
                    }

                    File.Move(outputM4APath, finalOutputM4APath);
                }

                // ffmpeg -i input-1.m3u8 -c:v copy -an extract.m4v
                if (!string.IsNullOrWhiteSpace(finalOutputM4VPath) && hasVideo)
                {
                    ChkArg.IsFalse(File.Exists(finalOutputM4VPath), "Output MP4 file must not exist");

                    var outputM4VPath = Path.Combine(folder, "ffmpeg_output_temp.m4v");

                    ChkExpect.IsFalse(File.Exists(outputM4VPath), nameof(outputM4VPath));

                    var runner = new ProcessRunner(TimeSpan.FromMinutes(30));
                    var result = runner.Run(this.FfmpegUtil.FfmpegTalmevelPath, $"-i {QuoteArgument(Path.GetFileName(inputMediaPath))} -an -c:v copy {muxArgs} {QuoteArgument(Path.GetFileName(outputM4VPath))}", folder);
                    if (result.Type != ProcessResultType.Success || result.ExitCode != 0)
                    {
                        throw new InvalidOperationException($"Video extraction failed.\n{result}");
                    }

                    File.Move(outputM4VPath, finalOutputM4VPath);
                }
            }
            finally
            {
                // The intermediate MP4 is deleted whether the run succeeded or failed. The
                // per-stream temp files are not cleaned up here when a run fails.
                if (!string.IsNullOrWhiteSpace(intermediateMp4Path))
                {
                    PathHelpers.DeletePath(intermediateMp4Path);
                }
            }
        }

        /// <summary>
        /// Remux the source media files and place them in the specified output.
        /// </summary>
        /// <param name="input1MediaPath">Full (non-UNC) path to the source media 1. Cannot be null or whitespace. Must exist.</param>
        /// <param name="input2MediaPath">Full (non-UNC) path to the source media 2. Cannot be null or whitespace. Must exist.</param>
        /// <param name="outputPath">Full (non-UNC) path to the remuxed output. Cannot be null or empty. Must not already exist.</param>
        public void Remux(string input1MediaPath, string input2MediaPath, string outputPath)
        {
            // A null input is allowed and skipped, but a non-null path must exist, and at least
            // one input must be present.
            var input1Exists = input1MediaPath != null && File.Exists(input1MediaPath);
            var input2Exists = input2MediaPath != null && File.Exists(input2MediaPath);
            ChkArg.IsTrue(input1Exists || (input1MediaPath == null), "input1MediaPath (" + input1MediaPath + ") must exist or be null");
            ChkArg.IsTrue(input2Exists || (input2MediaPath == null), "input2MediaPath (" + input2MediaPath + ") must exist or be null");
            ChkArg.IsTrue(input1Exists | input2Exists, "Either input1MediaPath (" + input1MediaPath + ") or input2MediaPath (" + input2MediaPath + ") must exist");
            ChkArg.IsTrue(input1MediaPath == null || (!input1MediaPath.StartsWith(@"\\") && !input1MediaPath.StartsWith(@"//")), "Input path input1MediaPath (" + input1MediaPath + ") must not be a UNC path");
            ChkArg.IsTrue(input2MediaPath == null || (!input2MediaPath.StartsWith(@"\\") && !input2MediaPath.StartsWith(@"//")), "Input path input2MediaPath (" + input2MediaPath + ") must not be a UNC path");
            ChkArg.IsNotNullOrWhiteSpace(outputPath, nameof(outputPath));
            ChkArg.IsFalse(outputPath.StartsWith(@"\\") || outputPath.StartsWith(@"//"), "outputPath (" + outputPath + ") must not be a UNC path");
            ChkArg.IsFalse(File.Exists(outputPath), "outputPath (" + outputPath + ") already exists");

            if (input1Exists && input2Exists)
            {
                // ffmpeg runs in one folder. Both inputs are given as full paths, but the temp
                // output goes into that folder, so both inputs must share it.
                ChkArg.AreEqual(Path.GetDirectoryName(input1MediaPath), Path.GetDirectoryName(input2MediaPath), "input1MediaPath (" + input1MediaPath + ") and input2MediaPath (" + input2MediaPath + ") must be in the same folder");
            }

            var folder = input1Exists ? Path.GetDirectoryName(input1MediaPath) : Path.GetDirectoryName(input2MediaPath);

            var tempOutputPath = Path.Combine(folder, $"ffmpeg_output_temp_{TalmevelGuid.NewGuid()}.mp4");

            ChkExpect.IsFalse(File.Exists(tempOutputPath), nameof(tempOutputPath));

            try
            {
                var runner = new ProcessRunner(TimeSpan.FromMinutes(30));

                var inputArgs = (input1Exists ? "-i " + QuoteArgument(input1MediaPath) + " " : string.Empty) +
                            (input2Exists ? "-i " + QuoteArgument(input2MediaPath) + " " : string.Empty);
                // With two inputs and no -map, ffmpeg picks one video and one audio stream by its
                // default stream selection.
                var result = runner.Run(this.FfmpegUtil.FfmpegTalmevelPath, $"-v error {inputArgs} -c:a copy -c:v copy " + QuoteArgument(tempOutputPath), folder);

                if (result.Type != ProcessResultType.Success || result.ExitCode != 0)
                {
                    throw new InvalidOperationException($"Remux failed.\n{result}");
                }

                File.Move(tempOutputPath, outputPath);
            }
            finally
            {
                // The temp file is removed only if the move did not happen, such as after a failed
                // run or a failed move.
                if (File.Exists(tempOutputPath))
                {
                    File.Delete(tempOutputPath);
                }
            }
        }

        /// <summary>
        /// Run a sanitization re-encode after an original video file upload handoff.
        /// This fixes Adobe FlashSDK SW-CVI non-conformances.
        /// </summary>
        /// <param name="inputMediaPath">Full (non-UNC) path to the input media. Cannot be null. Must exist.</param>
        /// <param name="outputPrefix">Full (non-UNC) path prefix to the sanitized output. '.flv' is appended to this value.</param>
        /// <returns>The path to the flv target of the operation, including the appended postfix</returns>
        public string SanitizeAndReencodeSourceVideo(string inputMediaPath, string outputPrefix)
        {
            ChkArg.IsTrue(File.Exists(inputMediaPath), "Input file must exist");

            var flvPath = outputPrefix + ".flv";
            ChkArg.IsFalse(File.Exists(flvPath), "Output file must not exist");
            ChkArg.IsFalse(inputMediaPath.StartsWith(@"\\") || inputMediaPath.StartsWith(@"//"), "Input path must not be a UNC path");

            var folder = Path.GetDirectoryName(inputMediaPath);

            // Probe to make sure we're not trying to transcode a audio or video only file
            // Make sure we set both the audio and video arguments on the command line for an av input
            var (hasAudio, hasVideo) = ProbeMediaFileForAudioAndVideo(inputMediaPath);

            ChkExpect.IsTrue(hasVideo || hasAudio, "Source file must have audio or video");

            // The probe above guarantees at least one stream. -shortest and -use_editlist 0 trim
            // to the shorter stream and drop edit lists, and the codec flags below are added only
            // for streams that exist, so audio-only or video-only input still encodes.
            var arguments = $"-loglevel error -i {QuoteArgument(Path.GetFileName(inputMediaPath))} -start_at_zero -shortest -use_editlist 0 -qscale 1 ";

            if (hasAudio)
            {
                arguments += "-async 1 -c:a aac ";
            }

            if (hasVideo)
            {
                arguments += "-vsync 1 -c:v flv ";
            }

            // The temp output is named after the final file, so two calls with the same prefix in
            // one folder collide. The check below rejects a leftover from an earlier failure.
            var outputTempPath = Path.Combine(folder, "temp_" + Path.GetFileName(flvPath));
            ChkExpect.IsFalse(File.Exists(outputTempPath), nameof(outputTempPath));

            arguments += QuoteArgument(outputTempPath);

            // The eight-hour limit covers a full re-encode of a long upload.
            var runner = new ProcessRunner(TimeSpan.FromHours(8));
            var result = runner.Run(this.FfmpegUtil.FfmpegTalmevelPath, arguments, folder);
            if (result.Type != ProcessResultType.Success || result.ExitCode != 0)
            {
                throw new InvalidOperationException($"Sanitization re-encode failed.\n{result}");
            }

            File.Move(outputTempPath, flvPath);
            return flvPath;
        }

        /// <summary>
        /// Runs ffmpeg to convert the specified input audio file to a wav file suitable for sending to
        /// an ASR service.  Intended for short audio clips, not full videos.  Writes the file
        /// to the same folder as the input file, using the specified output file name.  Returns the
        /// full, non-UNC path to the output file.
        /// </summary>
        /// <param name="inputAudioPath">Full (non-UNC) path to the input audio to convert.  Cannot be null.  Must exist.</param>
        /// <param name="outputAudioName">Output wav file name.</param>
        /// <returns>Full non-UNC path to the converted file.</returns>
        public string RunASRConversionToWav(string inputAudioPath, string outputAudioName)
        {
            ChkExpect.IsTrue(File.Exists(inputAudioPath));

            // ffmpeg -i input.m4a -acodec pcm_s16le -ar 8000 -ac 1 output.wav
            var arguments = $"-i {QuoteArgument(Path.GetFileName(inputAudioPath))} -acodec pcm_s16le -ar 8000 -ac 1 -hide_banner {QuoteArgument(outputAudioName)}";

            var folder = Path.GetDirectoryName(inputAudioPath);

            var runner = new ProcessRunner(TimeSpan.FromMinutes(30));
            var result = runner.Run(this.FfmpegUtil.FfmpegTalmevelPath, arguments, folder);
            if (result.Type != ProcessResultType.Success || result.ExitCode != 0)
            {
                throw new InvalidOperationException($"Audio conversion failed.\n{result}");
            }

            return Path.Combine(folder, outputAudioName);
        }

        /// <summary>
        /// Converts an h.264 CEA 608 or 708 subtitles output to SRT.
        /// </summary>
        /// <param name="inputVideoPath">Full (non-UNC) path to the input media. Cannot be null. Must exist.</param>
        /// <param name="outputSrtPath">Full (non-UNC) path to the output path to write. Cannot be null or exist.</param>
        public void ExtractSrt(string inputVideoPath, string outputSrtPath)
        {
            ChkArg.IsTrue(File.Exists(inputVideoPath), "Input video file must exist");
            ChkArg.IsFalse(File.Exists(outputSrtPath), "Output SRT file must not exist");
            ChkArg.IsFalse(inputVideoPath.StartsWith(@"\\") || inputVideoPath.StartsWith(@"//"), "Input path must not be a UNC path");

            var file = Path.GetFileName(inputVideoPath);
            var folder = Path.GetDirectoryName(inputVideoPath);

            // ffmpeg.exe -loglevel error -f lavfi -i "movie=input.mp4[out+subcc]" -y output.srt
            var runner = new ProcessRunner(TimeSpan.FromHours(4));
            // The file name sits inside a lavfi movie source, so it is filter-escaped first and
            // then quoted as one process argument. [out+subcc] asks for the embedded closed
            // captions as a second output, which goes to the SRT file. -y overwrites, although an
            // existing output is already rejected above.
            var result = runner.Run(this.FfmpegUtil.FfmpegTalmevelPath, $"-loglevel error -f lavfi -i {QuoteArgument($"movie={EscapeFilterValue(file)}[out+subcc]")} -y {QuoteArgument(outputSrtPath)}", folder);
            if (result.Type != ProcessResultType.Success || result.ExitCode != 0)
            {
                throw new InvalidOperationException($"Subtitle extraction failed.\n{result}");
            }
        }

        /// <summary>
        /// Quotes a value as a single command-line argument, escaping embedded quotes and the backslashes before them.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Windows command-line quoting: a run of backslashes stays literal unless a quote
            // follows it. Before an embedded quote the run is doubled and one more backslash
            // escapes the quote, so a\"b becomes "a\\\"b". A trailing run is doubled so it does
            // not escape the closing quote, so C:\dir\ becomes "C:\dir\\".
            var sb = new StringBuilder("\"");
            var backslashes = 0;
            // Backslashes are only counted here and written out once the next character shows
            // whether they need doubling.
            foreach (var c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                sb.Append(c);
            }

            // The backslashes left at the end sit right before the closing quote, so they are
            // always doubled.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// Escapes a value for use as a filter option inside an ffmpeg filter graph description.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            // Escaping happens in two passes because the filter graph parser strips one level and
            // the option parser strips another. The first pass protects backslash, quote and colon
            // for the option level. The second protects backslash, quote, brackets, comma and
            // semicolon for the graph level. For example, a:b becomes a\\\:b.
            var optionLevel = Regex.Replace(value, @"[\\':]", @"\$0");
            // The graph level escapes the backslashes added by the first pass again, so these two
            // passes must run in this order.
            return Regex.Replace(optionLevel, @"[\\'\[\],;]", @"\$0");
        }

        /// <summary>
        /// Runs a FFMPEG encode command
        /// </summary>
        /// <param name="ffmpegExe">Path to ffmpeg executable</param>
        /// <param name="ffmpegArgs">Arguments to ffmpeg command</param>
        /// <param name="contentDuration">Duration of the contents of the input file</param>
        /// <param name="progress">Tracking for progress of encode based off results from FFMPEG</param>
        /// <param name="cancellationToken">Cancellation toke for aborting the encoding</param>
        /// <returns>The result of the ffmpeg run, with the collected standard error output</returns>
        public static ProcessResult RunEncodeCommand(string ffmpegExe, string ffmpegArgs, TimeSpan contentDuration, ProgressTracker progress, CancellationToken cancellationToken)
        {
            var stopwatchLastProgress = Stopwatch.StartNew();
            object stdErrLock = new object();
            var lastStdErr = string.Empty;
            var stderrCache = new StringBuilder();
            var timeoutPercentage = 10;
            // Use a command timeout we can act on (http://msdn.microsoft.com/en-us/library/kmb94bce%28v=vs.110%29.aspx)
            var processTimeout = TimeSpan.FromSeconds((contentDuration.TotalSeconds + 180) * timeoutPercentage);

            var runner = new ProcessRunner(processTimeout, cancellationToken: cancellationToken, processDataStdErr: (sender, args) =>
            {
                if (null != args.Data)
                {
                    // Stderr lines can come in on another thread, so the cache, the last line and
                    // the stopwatch are all used under this lock.
                    lock (stdErrLock)
                    {
                        // The full stderr is kept here and copied into result.Error after the run.
                        // Lines are joined with no separator.
                        stderrCache.Append(args.Data ?? string.Empty);
                        lastStdErr = args.Data;

                        // Progress is parsed at most once per configured interval, not on every
                        // line. The stopwatch restarts even when parsing fails, so a line that
                        // does not parse waits out a full interval.
                        if (null != progress && stopwatchLastProgress.Elapsed > Talmevel.Settings.SettingsProvider<Settings>.Default.ProgressUpdateInterval)
                        {
                            FfmpegProgress progressInfo;
                            if (FfmpegProgress.TryParse(lastStdErr, contentDuration, out progressInfo))
                            {
                                // The percentage is turned into a 0 to 1 fraction, and the tracker
                                // clamps any value ffmpeg reports outside that range.
                                progress.ClampAndSetProgress(progressInfo.PercentComplete / 100d);
                            }

                            stopwatchLastProgress.Restart();
                        }
                    }
                }
            });

            var result = runner.Run(ffmpegExe, ffmpegArgs);

            // Completed a full encoding (usually ends because of cancellation or success)
            if (ProcessResultType.Success == result.Type)
            {
                progress?.MarkAsComplete();
            }

            // The collected stderr replaces result.Error so callers see the whole encode log.
            result.Error = stderrCache.ToString();

            return result;
        }
    }
}
