namespace Talmevel.Media.Thumbnailing
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Newtonsoft.Json.Linq;
    using Talmevel.Common;
    using Talmevel.Common.Helpers;
    using Talmevel.Common.Media;
    using Talmevel.Media.Common;
    using Talmevel.Media.Common.Encoding;
    using Talmevel.Media.Ffmpeg;
    using Talmevel.Numerics;
    using Int2 = Talmevel.Numerics.Int2;
    using Talmevel.Platform;

    /// <summary>
    /// Class that implements methods related to thumbnailing using FFMPEG utility.
    /// </summary>
    internal class FFMpegThumbnailer
    {
        /// <summary>
        /// Gets the Ffmpeg configuration.
        /// </summary>
        /// <value>The Ffmpeg configuration.</value>
        protected internal FfmpegConfig FfmpegConfig { get; }

        private FfprobeUtil FfprobeUtil { get; }

        private FfmpegUtil FfmpegUtil { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FFMpegThumbnailer"/> class.
        /// </summary>
        /// <param name="ffmpegConfig">The Ffmpeg configuration.</param>
        public FFMpegThumbnailer(FfmpegConfig ffmpegConfig)
        {
            this.FfmpegConfig = ffmpegConfig;
            this.FfprobeUtil = new FfprobeUtil(ffmpegConfig);
            this.FfmpegUtil = new FfmpegUtil(ffmpegConfig);
        }

        /// <summary>
        /// Returns the width and height of the video frames in the file at the specified path.
        /// </summary>
        /// <param name="path">The path to the file.</param>
        /// <param name="authorizationHeader">The authorization header sent with the video request, if any.</param>
        /// <returns>The width and height of the video frames.</returns>
        public Size ProbeVideoFrameSize(string path, string authorizationHeader = null)
        {
            // Windows accepts forward slashes as well, and this keeps backslashes out of the
            // quoted argument, where they would sit next to the quote escaping.
            var normalizedPath = path.Replace('\\', '/');

            ProcessRunner ffProbeRunner = new ProcessRunner(TimeSpan.FromMinutes(1));
            // -v panic silences ffprobe logging, so the captured output holds only the JSON
            // document. The probe is allowed one minute.
            // Set authorization if available.
            var authorizationString = string.IsNullOrWhiteSpace(authorizationHeader) ? string.Empty : $@"-headers ""Authorization: {EscapeArgument(authorizationHeader)}""";
            ProcessResult rawResults = ffProbeRunner.Run(this.FfprobeUtil.FfprobePath, $@"-v panic -print_format json -show_format -show_streams {authorizationString} ""{EscapeArgument(normalizedPath)}""");

            // A timeout or a non-zero exit counts as failure, and the process result text is
            // carried in the exception message.
            if (rawResults.Type != ProcessResultType.Exited || rawResults.ExitCode != 0)
            {
                throw new InvalidOperationException($"Failed to probe video frame size.\n{rawResults}");
            }

            var jsonOutput = rawResults.Output;

            JObject ffprobeOutput = JObject.Parse(jsonOutput);
            // Only the first stream whose codec_type is video is used. Audio and other streams are
            // skipped.
            foreach (JToken stream in ffprobeOutput["streams"].Children())
            {
                if (((string)stream.SelectToken("codec_type")).Equals("video", StringComparison.OrdinalIgnoreCase))
                {
                    int width = (int)stream.SelectToken("width");
                    int height = (int)stream.SelectToken("height");

                    return new Size(width, height);
                }
            }

            // Reached when the file has no video stream at all.
            throw new Exception("Could not find valid stream");
        }

        /// <summary>
        /// Private method which accepts a target size, and returns the equivalent FFMpeg CLI sizing directive.
        /// </summary>
        /// <param name="targetSize">The target size.</param>
        /// <param name="thumbnailResizeMode">The thumbnail resize mode.</param>
        /// <returns>The target size formatted as a command-line class.</returns>
        private static string GenerateResizeString(Size targetSize, ResizeMode thumbnailResizeMode)
        {
            return FfmpegUtil.ResizeClause(new Int2.Size(targetSize.Width, targetSize.Height), thumbnailResizeMode);
        }

        /// <summary>
        /// Escapes double quotes so a value stays within its quoted command-line argument.
        /// </summary>
        /// <param name="value">The value to escape.</param>
        /// <returns>The escaped value.</returns>
        private static string EscapeArgument(string value)
        {
            // Only double quotes are escaped. Null passes through as null.
            return value?.Replace("\"", "\\\"");
        }

        /// <summary>
        /// Generates frequency thumbnails by extracting up to 1 frame per second from the video.
        /// </summary>
        /// <param name="inputFilePath">The input video file path.</param>
        /// <param name="thumbnailsPath">The output thumbnails directory path.</param>
        /// <param name="thumbnailFilenamePrefix">The output thumbnail filename prefix.</param>
        /// <param name="outputSize">The size of the output images.</param>
        /// <param name="thumbnailResizeMode">The resize mode to be used if resizing is needed.</param>
        /// <param name="frequency">The frequency in seconds between thumbnails.</param>
        /// <param name="thumbnailAccuracy">The accuracy used for extracting thumbnails.</param>
        /// <returns>Metadata about the thumbnails generated.</returns>
        public IList<ValueTuple<string, TimeSpan, int>> ExtractStandardFrequencyThumbnails(string inputFilePath, string thumbnailsPath, string thumbnailFilenamePrefix, Size outputSize, ResizeMode thumbnailResizeMode, TimeSpan frequency, ThumbnailAccuracy thumbnailAccuracy)
        {
            List<ValueTuple<string, TimeSpan, int>> result = new List<ValueTuple<string, TimeSpan, int>>();

            Directory.CreateDirectory(thumbnailsPath);
            if (thumbnailsPath.Last() != Path.DirectorySeparatorChar && thumbnailsPath.Last() != Path.AltDirectorySeparatorChar)
            {
                thumbnailsPath = thumbnailsPath + Path.DirectorySeparatorChar;
            }

            // Frequency must be a positive number of seconds with no millisecond part, so each
            // thumbnail time can be derived as frequency times its index.
            ChkExpect.IsTrue(frequency.Milliseconds == 0);
            ChkExpect.IsTrue(frequency.TotalSeconds > 0);

            inputFilePath = inputFilePath.Replace('\\', '/'); // normalize input file path for Windows
            string outputPath = Path.Combine(thumbnailsPath, thumbnailFilenamePrefix).Replace('\\', '/');
            string resizeString = GenerateResizeString(outputSize, thumbnailResizeMode);
            string thumbnailExtension = ThumbnailExtensionConverter.ExtensionFromAccuracy(thumbnailAccuracy);
            // The input is opened twice so each output gets its own stream. The first output
            // writes one frame at 0.5 s as file 0. The second samples at 10 fps and keeps frames
            // at t >= 1 where t is a multiple of the frequency, numbering them from 1. With a 5 s
            // frequency and a 17 s video, this gives files 1 to 3 for 5, 10 and 15 s.
            string thumbnailArgs = $@"-y -loglevel warning -i ""{EscapeArgument(inputFilePath)}"" -i ""{EscapeArgument(inputFilePath)}"" -map 0:v -ss 00:00:00.500 -frames:v 1 -vf {resizeString} ""{EscapeArgument(outputPath)}0.{
                    thumbnailExtension}"" -map 1:v -vf fps=10,select=if(gte(t\,1)\,not(mod(t\,{
                    frequency.TotalSeconds.ToString(CultureInfo.InvariantCulture)}))),setpts=N/TB,{resizeString} -vsync vfr -start_number 1 ""{EscapeArgument(outputPath)}%d.{
                            thumbnailExtension}""";

            ProcessRunner ffMpegRunner = new ProcessRunner(Thumbnailer.MaxThumbnailingTime);
            ProcessResult rawResults = ffMpegRunner.Run(this.FfmpegUtil.FfmpegTalmevelPath, thumbnailArgs);

            if (rawResults.Type != ProcessResultType.Exited || rawResults.ExitCode != 0)
            {
                throw new InvalidOperationException($"Failed to extract frequency thumbnails.\n{rawResults}");
            }

            var firstThumbnailPath = Path.Combine(thumbnailsPath, thumbnailFilenamePrefix);
            // If ffmpeg exited cleanly without writing file 0, fall back to a single target point
            // at 0 s with id 0.
            if (!File.Exists(firstThumbnailPath + "0." + thumbnailExtension))
            {
                result = ExtractTargetPointThumbnails(
                    inputFilePath,
                    thumbnailsPath,
                    thumbnailFilenamePrefix,
                    outputSize,
                    thumbnailResizeMode,
                    new List<KeyValuePair<int, double>>() { new KeyValuePair<int, double>(0, 0) },
                    thumbnailAccuracy).ToList();
            }
            else
            {
                // File 0 is recorded at 500 ms with id 0, matching the 0.5 s seek in the command.
                result.Add(new ValueTuple<string, TimeSpan, int>(
                    firstThumbnailPath + "0." + thumbnailExtension,
                    TimeSpan.FromMilliseconds(500),
                    0));

                // Files are read in sequence until the first missing number. Times come from the
                // index and are not read from the frame.
                int imageNumber = 1;
                while (true)
                {
                    string filePath = $"{firstThumbnailPath}{imageNumber}.{thumbnailExtension}";
                    if (!File.Exists(filePath))
                    {
                        break;
                    }

                    result.Add(new ValueTuple<string, TimeSpan, int>(
                        filePath,
                        TimeSpan.FromSeconds(frequency.TotalSeconds * imageNumber),
                        imageNumber));
                    imageNumber++;
                }
            }

            return result;
        }

        /// <summary>
        /// Extracts frames from the Zoom url and selects the best one to be used as the thumbnail, using <see cref="FFMpegThumbnailer.RunCommandAndSelectBest"/>.
        /// </summary>
        /// <param name="inputUrl">Input Zoom video url.</param>
        /// <param name="thumbnailsPath">Directory path for the thumbnails.</param>
        /// <param name="thumbnailFilenamePrefix">Filename prefix for the thumbnails.</param>
        /// <param name="outputSize">Output size of the thumbnails.</param>
        /// <param name="thumbnailResizeMode">Thumbnail resize mode.</param>
        /// <param name="thumbnailAccuracy">Thumbnail accuracy.</param>
        /// <param name="authorizationHeader">The authorization header sent with the video request, if any.</param>
        /// <returns>Path of the selected thumbnail, or null if none was generated.</returns>
        public string ExtractNonBlackThumbnailFromZoomVideoUrl(
            string inputUrl,
            string thumbnailsPath,
            string thumbnailFilenamePrefix,
            Size outputSize,
            ResizeMode thumbnailResizeMode,
            ThumbnailAccuracy thumbnailAccuracy,
            string authorizationHeader)
        {
            Directory.CreateDirectory(thumbnailsPath);
            if (thumbnailsPath.Last() != Path.DirectorySeparatorChar && thumbnailsPath.Last() != Path.AltDirectorySeparatorChar)
            {
                thumbnailsPath = thumbnailsPath + Path.DirectorySeparatorChar;
            }

            var inputFilePath = inputUrl.Replace('\\', '/'); // normalize input file path for Windows
            var outputPath = Path.Combine(thumbnailsPath, thumbnailFilenamePrefix).Replace('\\', '/');
            var resizeString = GenerateResizeString(outputSize, thumbnailResizeMode);
            var thumbnailExtension = ThumbnailExtensionConverter.ExtensionFromAccuracy(thumbnailAccuracy);
            // Set authorization if available.
            var authorizationString = string.IsNullOrWhiteSpace(authorizationHeader) ? string.Empty : $@"-headers ""Authorization: {EscapeArgument(authorizationHeader)}""";
            // The first pass scans up to three minutes for frames whose scene-change score exceeds
            // 0.2, and numbers them -001, -002 and so on.
            var partialCommand = $@"select='gt(scene\,0.2)' [int1]; [int1]{resizeString}[out1]";
            var commandLine = $@"-y -t 00:03:00 -v error {authorizationString} -i ""{EscapeArgument(inputFilePath)}"" -filter_complex ""{partialCommand}"" -map [out1] -vsync vfr ""{EscapeArgument(outputPath)}-%03d.{thumbnailExtension}"" ";
            // The greatest name is chosen. Three-digit padding keeps name order equal to frame
            // order for up to 999 frames, so this picks the latest scene change.
            var generatedFile = this.RunCommandAndSelectBest(commandLine, outputPath + "-*." + thumbnailExtension);
            if (generatedFile == null)
            {
                // The second pass runs when the first found nothing or failed. It scans up to an
                // hour and writes at most one frame per branch: frame 0 as -1, frame index 4500 as
                // -2, and the first scene change above 0.2 as -3.
                partialCommand = $@"select=outputs=3:expr='if(eq(n\,0)\,1\,if(eq(n\,4500)\,2\,if(gt(scene\,0.2)\,3)))' [int1][int2][int3];[int1]{resizeString}[out1];[int2]{resizeString}[out2];[int3]{resizeString}[out3]";
                commandLine = $@"-y -t 01:00:00 -v error {authorizationString} -i ""{EscapeArgument(inputFilePath)}"" -filter_complex ""{partialCommand}"" -map [out1] -vsync vfr -vframes 1 ""{EscapeArgument(outputPath)}-1.{thumbnailExtension}"" -map [out2] -vsync vfr -vframes 1 ""{EscapeArgument(outputPath)}-2.{thumbnailExtension}"" -map [out3] -vsync vfr -vframes 1 ""{EscapeArgument(outputPath)}-3.{thumbnailExtension}"" ";
                // Selecting the greatest name prefers -3, then -2, then -1. A single digit after
                // the dash also sorts above any zero-padded first-pass name, since 1 to 3 compare
                // above 0.
                generatedFile = this.RunCommandAndSelectBest(commandLine, outputPath + "-*." + thumbnailExtension);
            }

            return generatedFile;
        }

        /// <summary>
        /// Runs the ffmpeg command and outputs the last file, by name, that matches the file path pattern.
        /// </summary>
        /// <param name="commandline">Command to run.</param>
        /// <param name="outputPattern">Pattern of file path of the generated output.</param>
        /// <returns>Output file name.</returns>
        private string RunCommandAndSelectBest(string commandline, string outputPattern)
        {
            // Stays null when ffmpeg times out, exits non-zero, or writes no matching file.
            string generatedThumbnail = null;

            // Thirty minutes, separate from the thumbnailing limit used by the other methods.
            ProcessRunner ffPivotRunner = new ProcessRunner(TimeSpan.FromMinutes(30));
            ProcessResult rawPivotResults = ffPivotRunner.Run(this.FfmpegUtil.FfmpegTalmevelPath, commandline);
            if (rawPivotResults.Type == ProcessResultType.Exited && rawPivotResults.ExitCode == 0)
            {
                // The pattern is split because GetFiles applies a search pattern to names only.
                // The greatest name by string order wins.
                generatedThumbnail = Directory.GetFiles(Path.GetDirectoryName(outputPattern), Path.GetFileName(outputPattern)).ToList().OrderByDescending(x => x).FirstOrDefault();
            }

            return generatedThumbnail;
        }

        private static string GetFfmpegDurationFormat(double durationSeconds)
        {
            TimeSpan d = TimeSpan.FromSeconds(durationSeconds);
            // For example, 125.5 s gives "00:02:05.500".
            return $"{(int)d.TotalHours:D2}:{d.Minutes:D2}:{d.Seconds:D2}.{d.Milliseconds:D3}"; // {HH:mm:ss.fff}
        }

        /// <summary>
        /// Generates thumbnails by extracting the most significant frames at the supplied target points.
        /// </summary>
        /// <param name="inputFilePath">The input video file path.</param>
        /// <param name="thumbnailsPath">The output thumbnails directory path.</param>
        /// <param name="thumbnailFilenamePrefix">The output thumbnail filename prefix.</param>
        /// <param name="outputSize">The size of the output images.</param>
        /// <param name="thumbnailResizeMode">The resize mode to be used if resizing is needed.</param>
        /// <param name="thumbnailPoints">The points to be used.</param>
        /// <param name="thumbnailAccuracy">The accuracy used for extracting thumbnails.</param>
        /// <returns>Metadata about the thumbnails generated.</returns>
        public IList<ValueTuple<string, TimeSpan, int>> ExtractTargetPointThumbnails(string inputFilePath, string thumbnailsPath, string thumbnailFilenamePrefix, Size outputSize, ResizeMode thumbnailResizeMode, List<KeyValuePair<int, double>> thumbnailPoints, ThumbnailAccuracy thumbnailAccuracy)
        {
            /* Constants */
            const int CentisecondsToSnapToZero = 10; // All frames within CentisecondsToSnapToZero centiseconds of 0 are treated as frame 0.
            
            Directory.CreateDirectory(thumbnailsPath);

            // Identify thumbnails that can be duplicated instead of generated.

            // In each group, thumbnails can be duplicated from the first thumbnail, i.e. the thumbnail with id for the minimum position.
            // This is because the thumbnails in each group have identical positions.
            IEnumerable<IGrouping<double, KeyValuePair<int, double>>> groupsOfSimilarPositions =
                thumbnailPoints.Select(kvp => { return new KeyValuePair<int, double>(kvp.Key, kvp.Value < CentisecondsToSnapToZero / 100.0 ? 0.0 : Math.Round(kvp.Value * 100)); })
                    .GroupBy(x => x.Value);
            // Positions arrive in seconds and are keyed in centiseconds. Values under 0.1 s become
            // 0 and others round to the nearest centisecond, so 12.346 s becomes 1235. Each group
            // is keyed by its first id in input order.
            Dictionary<int, List<int>> thumbnailIdsInGroupsKeyedByFirstThumbnailId = new Dictionary<int, List<int>>();
            foreach (IGrouping<double, KeyValuePair<int, double>> group in groupsOfSimilarPositions)
            {
                List<int> thumbnailIdsInGroup = group.Select(t => t.Key).ToList();
                // Add throws if the same id comes first in two groups.
                thumbnailIdsInGroupsKeyedByFirstThumbnailId.Add(thumbnailIdsInGroup.First(), thumbnailIdsInGroup);
            }

            // Identify thumbnail positions to extract with ffmpeg, i.e. only the first thumbnail of each group.
            var filteredThumbnailsByPositions =
                from x in groupsOfSimilarPositions
                select x.FirstOrDefault();

            // Ascending order matters: ffmpeg numbers its outputs in time order, and the loop
            // below maps output k to the k-th entry here.
            var resultFileNamePositions = filteredThumbnailsByPositions.OrderBy(x => x.Value).ToList();
            var result = new List<ValueTuple<string, TimeSpan, int>>();
            // An empty point list returns an empty result without running ffmpeg.
            if (!resultFileNamePositions.Any())
            {
                return result;
            }

            // Reads one minute past the latest position, in seconds. A last position of 1235 cs
            // gives 72.35 s.
            double extractDurationSeconds = resultFileNamePositions.Last().Value / 100 + 60;

            // A GUID-based basename keeps the intermediate files apart from the final
            // prefix-plus-id names they are copied to.
            var outputBasename = string.Format("{0}.{1}", thumbnailFilenamePrefix, TalmevelGuid.NewGuid()).ToLower();
            inputFilePath = inputFilePath.Replace('\\', '/'); // normalize input file path for Windows
            string outputPath = Path.Combine(thumbnailsPath, outputBasename).Replace('\\', '/');
            string resizeString = GenerateResizeString(outputSize, thumbnailResizeMode);
            string thumbnailExtension = ThumbnailExtensionConverter.ExtensionFromAccuracy(thumbnailAccuracy);

            // With fps=100 and setpts=N, each frame's pts is its centisecond index, so
            // eq(pts,1235) picks the frame at 12.35 s. Position 0 matches the first frame by
            // number instead.
            IEnumerable<string> eqStrings = resultFileNamePositions.Select(
                    p => (p.Value >= CentisecondsToSnapToZero) ? string.Format(@"eq(pts\,{0})", p.Value.ToString(CultureInfo.InvariantCulture)) : @"eq(n\,0)");
            string exprString = string.Join("+", eqStrings);
            // select={ExprString} is relatively slow, so minimize the number of frames passed to it with fps filter.
            string thumbnailArgs = string.Format(@"-y -loglevel warning -t {0} -i ""{1}"" -vf fps=fps={2}:start_time=0,setpts=N,select={3},setpts=N/TB,{4} -vsync vfr -start_number {5} ""{6}%d.{7}""", 
                GetFfmpegDurationFormat(extractDurationSeconds),
                EscapeArgument(inputFilePath),
                100,
                exprString,
                resizeString,
                0,
                EscapeArgument(outputPath),
                thumbnailExtension);

            ProcessRunner ffmpegRunner = new ProcessRunner(Thumbnailer.MaxThumbnailingTime);
            ProcessResult rawResults = ffmpegRunner.Run(this.FfmpegUtil.FfmpegTalmevelPath, thumbnailArgs);

            if (rawResults.Type != ProcessResultType.Exited || rawResults.ExitCode != 0)
            {
                throw new InvalidOperationException($"Failed to extract specific thumbnails.\n{rawResults}");
            }

            // Output numbering starts at 0 to match this counter. A position past the read range
            // yields no file. Because positions ascend, only trailing entries go missing, so
            // earlier indices stay aligned and the missing points get no result entries.
            int extractedCount = 0;
            foreach (KeyValuePair<int, double> frameId in resultFileNamePositions)
            {
                string outputFileName = PathHelpers.PathCombine(thumbnailsPath, string.Format("{0}{1}.{2}", outputBasename, extractedCount, thumbnailExtension));
                if (File.Exists(outputFileName))
                {
                    // Write the extracted frame for its own id.
                    foreach (int similarFrameId in thumbnailIdsInGroupsKeyedByFirstThumbnailId[frameId.Key])
                    {
                        string similarFrameFileName = PathHelpers.PathCombine(thumbnailsPath, string.Format("{0}{1}.{2}", thumbnailFilenamePrefix, similarFrameId, thumbnailExtension));
                        // Use File.Copy (rather than File.Move) because the ids of extracted images can overlap the ids of images to be duplicated.
                        File.Copy(outputFileName, similarFrameFileName, true);
                        // Centiseconds times 10 gives milliseconds, so 1235 becomes 12,350 ms.
                        result.Add(new ValueTuple<string, TimeSpan, int>(similarFrameFileName, TimeSpan.FromMilliseconds(frameId.Value * 10), similarFrameId));
                    }

                    // The intermediate file is removed once every id in its group has a copy.
                    File.Delete(outputFileName);
                }

                extractedCount++;
            }

            return result;
        }
    }
}
