using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Common.Media;
using Talmevel.Common.Utilities;
using Talmevel.Log.Application;
using Talmevel.Log.Common;
using Talmevel.Media.Common;
using Talmevel.Media.Common.Encoding;
using Talmevel.Media.Common.Hls;
using Talmevel.Media.MediaDetection;
using Talmevel.Numerics.Int2;
using Talmevel.Platform;
using Talmevel.Shared.Locations;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Shared.ObjectModel.V1.TimedObjects;

namespace Talmevel.Media.Ffmpeg
{
    /// <summary>
    ///     Provides methods that run ffmpeg to remux, slice, probe and convert audio and video files.
    /// </summary>
    public class FfmpegUtil
    {
        /// <summary>
        /// Cache of install folders per version, shared by all instances. Once a path is stored it
        /// stays, even if ApplicationContext changes later.
        /// </summary>
        private static ConcurrentDictionary<FfmpegVersion, string> FfmpegPaths { get; } =
            new ConcurrentDictionary<FfmpegVersion, string>();

        public FfmpegConfig FfmpegConfig { get; }

        /// <summary>
        /// The existence check runs on every access, so a missing binary shows up as
        /// FfmpegNotInstalledException at call time.
        /// </summary>
        public string FfmpegEncodePath
        {
            get
            {
                var exe = Path.Combine(GetFfmpegInstallFolder(FfmpegConfig.EncodingVersion), FfmpegBinaryName);
                if (!File.Exists(exe))
                {
                    throw new FfmpegNotInstalledException(FfmpegConfig.EncodingVersion, exe);
                }
                return exe;
            }
        }

        public string FfmpegTalmevelPath
        {
            get
            {
                var exe = Path.Combine(GetFfmpegInstallFolder(FfmpegConfig.TalmevelVersion), FfmpegBinaryName);
                if (!File.Exists(exe))
                {
                    throw new FfmpegNotInstalledException(FfmpegConfig.TalmevelVersion, exe);
                }
                return exe;
            }
        }

        /// <remarks>
        /// If this ever changes to take an os argument, PipeProcessRunner will need to be updated.
        /// </remarks>
        static string FfmpegBinaryName
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return "ffmpeg.exe";
                }
                else
                {
                    return "ffmpeg";
                }
            }
        }

        public FfmpegUtil(FfmpegConfig ffmpegConfig)
        {
            this.FfmpegConfig = ffmpegConfig;
        }

        public static string GetFfmpegInstallFolder(FfmpegVersion ffmpegVersion)
        {
            // The check and the add are not atomic. Two threads may both compute the path, but
            // they write the same value.
            if (FfmpegPaths.ContainsKey(ffmpegVersion))
            {
                return FfmpegPaths[ffmpegVersion];
            }

            var installationPath = GetFfmpegRelativePath(ffmpegVersion);
            string foundPath;
            if (!string.IsNullOrEmpty(Settings.Default.FfmpegInstallFolder))
            {
                // One build serves every version.
                foundPath = Settings.Default.FfmpegInstallFolder;
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // In a source tree, binaries come from the vendored libraries folder. Otherwise
                // they sit next to the entry assembly.
                var parentFolder = ApplicationContext.Current.IsUnderSourceTree ? ApplicationContext.Current.VendoredLibrariesFolder : Path.GetDirectoryName(ApplicationContext.Current.EntryAssembly);
                foundPath = Path.Combine(parentFolder, installationPath);
            }
            else
            {
                // On non-Windows, ffmpeg is expected under /opt/ffmpeg/<version>/.
                foundPath = Path.Combine("/opt", installationPath);
            }
            FfmpegPaths[ffmpegVersion] = foundPath;
            return foundPath;
        }

        private static string GetFfmpegRelativePath(FfmpegVersion ffmpegVersion)
        {
            string versionPath;
            switch (ffmpegVersion)
            {
                case FfmpegVersion.Standard4_2_2:
                    versionPath = "4.2.2";
                    break;
                case FfmpegVersion.Talmevel4_3_2:
                    versionPath = "4.3.2-talmevel";
                    break;
                case FfmpegVersion.Standard4_4_1:
                    versionPath = "4.4.1";
                    break;
                case FfmpegVersion.Talmevel4_4_1:
                    versionPath = "4.4.1-talmevel";
                    break;
                default:
                    // This gives Fail a value to report. Execution continues past it only if Fail
                    // does not throw.
                    versionPath = "";
                    ChkExpect.Fail("Unexpected ffmpegVersion value:{0}", ffmpegVersion);
                    break;
            }

            string relativePath;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // Only source-tree Windows layouts add a "win-x64" level.
                relativePath = ApplicationContext.Current.IsUnderSourceTree ? $"ffmpeg/win-x64/{versionPath}/" : $"ffmpeg/{versionPath}/";
            }
            else
            {
                relativePath = $"ffmpeg/{versionPath}/";
            }
            // A rooted path would make the Path.Combine calls ignore the parent folder.
            ChkExpect.IsFalse(Path.IsPathRooted(relativePath), "The path should not be rooted: {0}", relativePath);
            return relativePath;
        }

        /// <summary>
        ///     Detects a particular type of AAC codec encoding error (bitstream incompatibility).
        /// </summary>
        public bool DetectAacCorruption(string sourceFile)
        {
            ChkArg.IsNotNull(sourceFile, nameof(sourceFile));

            if (!File.Exists(sourceFile))
            {
                throw new FileNotFoundException(sourceFile);
            }

            // At Error log level, only errors reach stderr. So any "[aac @ 0x...]" line in stderr
            // counts as corruption, and the exit code is not checked.
            var result = DecodeToNull(sourceFile, LogLevel.Error);
            return DetectAacCorruptionAfterDecodeToNull(result.Error);
        }

        bool DetectAacCorruptionAfterDecodeToNull(string stderrDecodeToNull)
        {
            // The regex assumes that the AAC decoder reports its errors with the "[aac @ 0x...]" prefix in stderr.
            var detectedCorruption = false;
            // Null stderr means no corruption was found.
            if (stderrDecodeToNull != null)
            {
                detectedCorruption = MatchAacCorruption.Match(stderrDecodeToNull).Success;
            }
            return detectedCorruption;
        }

        static readonly Regex MatchAacCorruption = new Regex(@"\[aac @ [0-9a-fx]+\]");

        /// <summary>
        ///     Takes an input file and passes it through an ffmpeg operation causing it to be decoded and then thrown away.
        /// </summary>
        ProcessResult DecodeToNull(string sourceFile, LogLevel logLevel)
        {
            // For example, LogLevel.Error becomes "-loglevel error". The enum names must match
            // ffmpeg's loglevel names.
            var logArg = logLevel.ToString().ToLower();

            return new ProcessRunner(TimeSpan.FromMinutes(30))
                .Run(
                    FfmpegTalmevelPath,
                    $"-y -hide_banner -loglevel {logArg} -i {TerminalUtil.UnlexArg(sourceFile)} -f null -");
        }

        /// <summary>
        ///     Determines the length of an audio file based on the results reported by the FFmpeg null encoder
        ///     operation.
        /// </summary>
        /// <param name="file">The full name of the file to evaluate.</param>
        ///
        /// <returns>The length of the resource.</returns>
        public double GetExactAudioDuration(string file)
        {
            ChkArg.IsNotNullOrWhiteSpace(file, nameof(file));

            if (!File.Exists(file))
            {
                throw new FileNotFoundException(file);
            }

            // The UNC check runs only after File.Exists, so a missing UNC file throws
            // FileNotFoundException first.
            ChkArg.IsFalse(file.StartsWith(@"\\") || file.StartsWith(@"//"),
                           "file cannot be a UNC path.  Value was:  " + file);

            var result = new ProcessRunner(TimeSpan.FromMinutes(30))
                .Run(FfmpegTalmevelPath,
                    $@"-hide_banner -i {TerminalUtil.UnlexArg(file)} -map a:0 -f null -");

            if (result.ExitCode != 0)
            {
                throw new InvalidOperationException("Ffmpeg audio null encode operation failed.  " + result);
            }
            var re = new Regex(  // Obtain the duration from the output line that looks like this:
                                 // size=       0kB time=00:00:08.15 bitrate=   0.3kbits/s

                @".*time=(?<hours>\d\d):(?<minutes>\d\d):(?<seconds>\d\d\.?\d*)");

            double? duration = null;

            // ffmpeg rewrites its progress line while it works. The last match wins, and it holds
            // the final total time.
            foreach (var line in result.Error.Split('\n'))
            {
                var mtc = re.Match(line);
                if (mtc.Success)
                {
                    var hours = int.Parse(mtc.Groups["hours"].Value);
                    var minutes = int.Parse(mtc.Groups["minutes"].Value);
                    var seconds = double.Parse(mtc.Groups["seconds"].Value, CultureInfo.InvariantCulture);
                    // Example: "time=00:01:08.15" gives 60 + 8.15 = 68.15 s. Two-digit hours limit
                    // this to under 100 h.
                    duration = 3600 * hours + 60 * minutes + seconds;
                }
            }

            if (!duration.HasValue)
            {
                throw new InvalidOperationException("Ffmpeg did not detect a duration.  " + result);
            }

            return duration.Value;
        }

        /// <summary>
        ///     Determines the version of the vendor-supplied ffmpeg command line tool.
        /// </summary>
        /// <returns>
        ///     If ffmpegExe is null, null is returned.  Otherwise, the version output of the tool is returned.
        /// </returns>
        public static string GetVersion(string ffmpegExe)
        {
            string version = null;

            if (ffmpegExe != null)
            {
                var result = new ProcessRunner(TimeSpan.FromSeconds(20))
                    .Run(ffmpegExe, "-version");

                if (result.ExitCode == 0)
                {
                    version = result.Output;
                }
                else
                {
                    throw new InvalidOperationException(result.ToString());
                }
            }
            return version;
        }

        /// <summary>
        ///     Concatenates a series of AAC-encoded media containers, so long as all media source files share the
        ///     same AAC parameters.
        /// </summary>
        /// <param name="sourceFiles">
        ///     The set of source files to remux.
        /// </param>
        /// <param name="destFile">
        ///     The target file name.  This method will attempt to create the intervening directories.
        /// </param>
        /// <param name="omitAudio">
        ///     Whether to omit audio from the remuxed output.
        /// </param>
        /// <param name="omitVideo">
        ///     Whether to omit video from the remuxed output.
        /// </param>
        /// <param name="preserveTimestamps">
        ///     Whether to pass the -copyts flag (prefer sending false to the remuxer unless you are trying to achieve synchronization).
        /// </param>
        public void Remux(string[] sourceFiles, string destFile, bool omitAudio, bool omitVideo, bool preserveTimestamps)
        {
            ChkArg.IsNotNull(sourceFiles, nameof(sourceFiles));
            ChkArg.IsNotNullOrWhiteSpace(destFile, nameof(destFile));
            if (sourceFiles.Length == 0)
            {
                throw new ArgumentException("sourceFiles must have a length of eat least 1.");
            }

            var flags = new StringBuilder();

            // The "-i" order follows the array. Every input is mapped with stream copy into one
            // output, not joined one after another.
            foreach (var sourceFile in sourceFiles)
            {
                if (!File.Exists(sourceFile))
                {
                    throw new FileNotFoundException(sourceFile);
                }
                flags.Append("-i ");
                flags.Append(TerminalUtil.UnlexArg(sourceFile));
                flags.Append(" ");

                ChkArg.IsFalse(sourceFile.StartsWith(@"\\") || sourceFile.StartsWith(@"//"),
                               "sourceFile cannot be a UNC path.  Value was:  " + sourceFile);

                // This check does not depend on the loop variable; it is only reached when at
                // least one source exists.
                ChkArg.IsFalse(destFile.StartsWith(@"\\") || destFile.StartsWith(@"//"),
                               "destFile cannot be a UNC path.  Value was:  " + destFile);
            }

            var fi = new FileInfo(destFile);
            // This creates any missing parent folders. Existing folders are left as they are.
            fi.Directory.Create();

            var pr = new ProcessRunner(new TimeSpan(0, 30, 0));

            var aFlag = omitAudio ? "-an" : "-c:a copy";
            var vFlag = omitVideo ? "-vn" : "-c:v copy";
            var copyTimestampFlag = string.Empty;
            if (preserveTimestamps)
            {
                copyTimestampFlag = "-copyts";
            }

            var result = pr.Run(FfmpegTalmevelPath, $@"-y -hide_banner {flags} {aFlag} {vFlag} {copyTimestampFlag} {TerminalUtil.UnlexArg(destFile)}");

            if (result.ExitCode != 0)
            {
                throw new InvalidOperationException("Ffmpeg remux operation failed.  " + result);
            }
        }

        public void RemuxBestHlsVariantToMpeg(string hlsFolder, bool disableMuxDelay, string mp4File)
        {
            var masterPlaylistPath = Path.Combine(hlsFolder, "master.m3u8");
            var master = MasterPlaylist.Load(masterPlaylistPath, false, true);
            var streamVariant = master.SelectHighestBandwidth();
            var m3u8Path = Path.Combine(hlsFolder, streamVariant.Uri);

            var pr = new ProcessRunner(new TimeSpan(0, 30, 0));
            // With disableMuxDelay, -shortest ends output at the shortest stream and
            // "-use_editlist 0" writes no MP4 edit list.
            var args = $"-i {m3u8Path.UnlexArg()} -c:v copy -c:a copy {(disableMuxDelay ? "-shortest -use_editlist 0" : "")} {mp4File.UnlexArg()}";
            var result = pr.Run(FfmpegTalmevelPath, args);
            if (result.ExitCode != 0)
            {
                throw new Exception(result.ToMessage(true, true));
            }
        }

        public void RemuxBestHlsVariantToMpegs(
            string hlsFolder, bool disableMuxDelay, string tempFolder, string m4aFile, string m4vFile)
        {
            var masterPlaylistPath = Path.Combine(hlsFolder, "master.m3u8");
            var master = MasterPlaylist.Load(masterPlaylistPath, false, true);
            var streamVariant = master.SelectHighestBandwidth();
            var m3u8Path = Path.Combine(hlsFolder, streamVariant.Uri);

            string intermediateFileToDelete = null;
            string audioFileToDelete = null;
            string videoFileToDelete = null;

            try
            {
                var inputFile = m3u8Path;
                var shortestClause = "";
                Directory.CreateDirectory(tempFolder);
                // The intermediate MP4 already has -shortest applied. The split below runs again
                // with the same flags on that file.
                if (disableMuxDelay)
                {
                    Directory.CreateDirectory(tempFolder);

                    var intermediateFile = Path.Combine(tempFolder, "ffmpeg_intermediate_temp.mp4");
                    RemuxBestHlsVariantToMpeg(hlsFolder, true, intermediateFile);

                    inputFile = intermediateFile;

                    intermediateFileToDelete = intermediateFile;
                    shortestClause = "-shortest -use_editlist 0";
                }

                var showStreamsDetector = new MediaDetector.ShowStreams(FfmpegConfig);
                var mediaDescriptor = showStreamsDetector.Execute(inputFile, CancellationToken.None);

                // A requested track that the input lacks is quietly skipped, so the output file is
                // not created.
                if (!string.IsNullOrWhiteSpace(m4aFile) && mediaDescriptor.HasAudio)
                {
                    audioFileToDelete = Path.Combine(tempFolder, "ffmpeg_audio_temp.m4a");

                    var pr = new ProcessRunner(new TimeSpan(0, 30, 0));
                    var args = $"-i {inputFile.UnlexArg()} -vn -c:a copy {shortestClause} {audioFileToDelete.UnlexArg()}";
                    var result = pr.Run(FfmpegTalmevelPath, args);
                    if (result.ExitCode != 0)
                    {
                        throw new Exception(result.ToMessage(true, true));
                    }

                    // File.Move throws if the destination exists. On failure the temp file is
                    // removed in finally.
                    File.Move(audioFileToDelete, m4aFile);
                }

                if (!string.IsNullOrWhiteSpace(m4vFile) && mediaDescriptor.HasVideo)
                {
                    videoFileToDelete = Path.Combine(tempFolder, "ffmpeg_video_temp.m4v");

                    var pr = new ProcessRunner(new TimeSpan(0, 30, 0));
                    var args = $"-i {inputFile.UnlexArg()} -an -c:v copy {shortestClause} {videoFileToDelete.UnlexArg()}";
                    var result = pr.Run(FfmpegTalmevelPath, args);
                    if (result.ExitCode != 0)
                    {
                        throw new Exception(result.ToMessage(true, true));
                    }

                    File.Move(videoFileToDelete, m4vFile);
                }
            }
            finally
            {
                if (intermediateFileToDelete != null)
                {
                    // File.Delete does not throw on a missing file, so deleting after a successful
                    // move is harmless.
                    File.Delete(intermediateFileToDelete);
                }

                if (audioFileToDelete != null)
                {
                    File.Delete(audioFileToDelete);
                }

                if (videoFileToDelete != null)
                {
                    File.Delete(videoFileToDelete);
                }
            }
        }

        /// <summary>
        ///     Extracts an audio slice from an input media container.
        /// </summary>
        public void RemuxOrReencodeAudioSlice(string sourceFile, string destFile, double startSeconds, double endSeconds, bool reencodeRequired)
        {
            ChkArg.IsNotNullOrWhiteSpace(sourceFile, nameof(sourceFile));
            ChkArg.IsNotNullOrWhiteSpace(destFile, nameof(destFile));
            // endSeconds must be strictly greater. The duration passed to -t is end minus start.
            ChkArg.IsGreaterThan(endSeconds, startSeconds, "endSeconds should be greater than startSeconds");

            if (!File.Exists(sourceFile))
            {
                throw new FileNotFoundException(sourceFile);
            }

            var inputFlags = "-i " + TerminalUtil.UnlexArg(sourceFile);
            ChkArg.IsFalse(sourceFile.StartsWith(@"\\") || sourceFile.StartsWith(@"//"),
                           "sourceFile cannot be a UNC path.  Value was:  " + sourceFile);

            ChkArg.IsFalse(destFile.StartsWith(@"\\") || destFile.StartsWith(@"//"),
                           "destFile cannot be a UNC path.  Value was:  " + destFile);

            var fi = new FileInfo(destFile);
            fi.Directory.Create();

            var pr = new ProcessRunner(new TimeSpan(0, 30, 0));

            // Only the first audio stream is taken.
            var selectStreamFlag = "-map a:0";
            var audioCodecFlag = reencodeRequired ? "-c:a pcm_s16le" : "-c:a copy";

            // Example: start 5.5 and end 8 give "-ss 5.5 -t 2.5". Because -ss comes after -i,
            // ffmpeg decodes up to the start instead of seeking in the input.
            var timeRangeFlags =
                "-ss " + StringHelpers.ToCultureInvariantString(startSeconds)
                + " -t " + StringHelpers.ToCultureInvariantString(endSeconds - startSeconds);

            var asyncFlags = "-async 1";

            var result = pr.Run(FfmpegTalmevelPath, "-y -hide_banner " + inputFlags + " " + selectStreamFlag + " " + timeRangeFlags + " " + audioCodecFlag + " " + asyncFlags + " " + TerminalUtil.UnlexArg(destFile));

            if (result.ExitCode != 0)
            {
                throw new InvalidOperationException("Ffmpeg audio conversion operation failed.  " + result);
            }
        }

        /// <summary>
        ///     Generates a mixed-bitrate HLS.
        /// </summary>
        public void RemuxToMixedHls(
            CancellationToken killToken, IProgressNodeBuilder progressNode,
            IReadOnlyList<MediaFile> inputFiles, string destFolder,
            bool omitAudio, IHlsProbe hlsProbe, bool enableIPhoneBandwidthEstimation,
            LoggingContext loggingContext, bool fragmented)
        {
            var job = HlsRemuxJob.ForMixedHlsRemux(inputFiles, omitAudio, destFolder);

            // Give a coarse estimation of the timeout value - two minutes, plus one twentieth of the longest track duration.
            var longestTrackDuration = inputFiles.Max(a => a.GetLongestTrackDuration());
            // Example: a longest track of 3600 s gives 120 + 180 = 300 s.
            var timeLimit = TimeSpan.FromSeconds(120 + longestTrackDuration.TotalSeconds / 20);

            RemuxToHls(timeLimit, killToken, progressNode, job, hlsProbe, enableIPhoneBandwidthEstimation, loggingContext, new MediaFileRegistry(inputFiles), fragmented);
        }

        /// <summary>
        ///     Generates an HLS.
        /// </summary>
        public void RemuxToHls(
            TimeSpan timeLimit, CancellationToken killToken, IProgressNodeBuilder progressNode,
            HlsRemuxJob hlsRemuxJob,
            IHlsProbe hlsProbe, bool enableIPhoneBandwidthEstimation,
            LoggingContext loggingContext,
            MediaFileRegistry mediaFileRegistry,
            bool fragmented)
        {
            ChkArg.IsNotNull(hlsRemuxJob, nameof(hlsRemuxJob));
            ChkArg.IsNotNull(hlsProbe, nameof(hlsProbe));
            ChkArg.IsNotNull(loggingContext, nameof(loggingContext));
            ChkArg.IsNotNull(mediaFileRegistry, nameof(mediaFileRegistry));

            // progressNode may be null. Every progress call is null-conditional, so running
            // without progress tracking is allowed.
            var progressTracker = progressNode?.CreateTracker(1);
            progressNode?.CreateNode(1);

            // Entries for the -var_stream_map argument, one per stream variant.
            var varStringMapBuilder = new StringBuilder();

            // Map from the IMediaFile file name to a 0-n integer (the index into "-i" argument list this file has).
            // The keys need to be unique to make sure the index is the same for the same files
            var filesWithIndices = new Dictionary<string, int>();

            // FFmpeg command line params
            var command = new StringBuilder("-hide_banner -loglevel warning");
            var mapOptions = new StringBuilder();

            uint? segmentDuration = null;
            var audioInputFileIndex = -1;
            var videoInputFileIndex = -1;

            var needsTimestampOffset = false;
            foreach (var variant in hlsRemuxJob.Variants)
            {
                ChkExpect.IsTrue(
                    variant.Job.AudioFile != null || variant.Job.VideoFile != null,
                    "A stream variant contains neither audio nor video.");

                // HLS takes one -hls_time for the whole command, so every variant must agree on
                // segment duration.
                if (segmentDuration.HasValue)
                {
                    ChkExpect.AreEqual(
                        segmentDuration.Value, variant.Job.SegmentDuration,
                        "Found a segment duration {0} which does not match the value {1} obtained from a prior stream variant.",
                        variant.Job.SegmentDuration, segmentDuration.Value);
                }
                else
                {
                    segmentDuration = variant.Job.SegmentDuration;
                }

                var firstLayer = false;
                if (variant.Job.AudioFile != null)
                {
                    audioInputFileIndex++;

                    var mediaFile = mediaFileRegistry.Find(variant.Job.AudioFile);
                    ChkExpect.IsNotNull(mediaFile, "Media file was not in the registry:  {0}", variant.Job.AudioFile);
                    ChkExpect.IsTrue(mediaFile.HasAudio, "{0}.{1}", nameof(mediaFile), nameof(mediaFile.HasAudio));
                    var audioContent = mediaFile.AudioContents[0];

                    // The path needs to be with forward slashes so that ffmpeg correctly runs its path substitution
                    variant.Job.AudioFile = variant.Job.AudioFile.Replace("\\", "/");
                    // Indices follow the order in which distinct paths are first seen, so each
                    // "-i" must be appended in that same order. Paths are compared after the slash
                    // swap, so "a\b" and "a/b" share one input.
                    if (!filesWithIndices.TryGetValue(variant.Job.AudioFile, out var inputFileIndex))
                    {
                        inputFileIndex = filesWithIndices.Count;
                        filesWithIndices[variant.Job.AudioFile] = inputFileIndex;

                        // Audio gets an offset for any nonzero RelativeStart, but video (below)
                        // only for a negative one. Only the first variant that uses a file adds
                        // its -itsoffset and -i, because repeat files reuse the index they already
                        // have.
                        if (fragmented && audioContent.RelativeStart != TimeSpan.Zero)
                        {
                            // The input is delayed by half of its RelativeStart, with the sign
                            // flipped, written with nine decimals. Example: a RelativeStart of 0.4
                            // s gives "-itsoffset -0.200000000".
                            var outputStreamOffsetBehind = -0.5 * audioContent.RelativeStart.TotalSeconds;
                            command.Append($" -itsoffset {outputStreamOffsetBehind:F9}");
                        }
                        command.Append(" -i " + TerminalUtil.UnlexArg(variant.Job.AudioFile));
                    }

                    mapOptions.Append($" -map {inputFileIndex}:a:0");
                    // The var_stream_map refers to the Nth mapped audio stream across all
                    // variants, not to the "-i" index. audioInputFileIndex counts audio variants,
                    // including ones that reuse a file.
                    varStringMapBuilder.Append($" a:{audioInputFileIndex}");
                    firstLayer = true;
                }
                if (variant.Job.VideoFile != null)
                {
                    videoInputFileIndex++;

                    var mediaFile = mediaFileRegistry.Find(variant.Job.VideoFile);
                    ChkExpect.IsNotNull(mediaFile, "Media file was not in the registry:  {0}", variant.Job.VideoFile);
                    ChkExpect.IsTrue(mediaFile.HasVideo, "{0}.{1}", nameof(mediaFile), nameof(mediaFile.HasVideo));
                    var videoContent = mediaFile.VideoContents[0];

                    // The path needs to be with forward slashes so that ffmpeg correctly runs its path substitution
                    variant.Job.VideoFile = variant.Job.VideoFile.Replace("\\", "/");
                    if (!filesWithIndices.TryGetValue(variant.Job.VideoFile, out var inputFileIndex))
                    {
                        inputFileIndex = filesWithIndices.Count;
                        filesWithIndices[variant.Job.VideoFile] = inputFileIndex;

                        if (fragmented && videoContent.RelativeStart < TimeSpan.Zero)
                        {
                            var outputStreamOffsetBehind = -0.5 * videoContent.RelativeStart.TotalSeconds;
                            command.Append($" -itsoffset {outputStreamOffsetBehind:F9}");
                        }
                        // Any video with a negative start turns off the setts bitstream filter
                        // below for the whole job.
                        if (videoContent.RelativeStart < TimeSpan.Zero)
                        {
                            needsTimestampOffset = true;
                        }
                        command.Append(" -i " + TerminalUtil.UnlexArg(variant.Job.VideoFile));
                    }

                    mapOptions.Append($" -map {inputFileIndex}:v:0");
                    // Audio and video of one variant are joined by a comma to make one entry. A
                    // video-only variant starts a new entry with a space.
                    if (firstLayer)
                    {
                        varStringMapBuilder.Append(",");
                    }
                    else
                    {
                        varStringMapBuilder.Append(" ");
                    }
                    varStringMapBuilder.Append($"v:{videoInputFileIndex}");
                }

                var variantOutputFolderName = Path.GetFileName(variant.Job.OutputFolder);
                // %v in the segment and playlist paths expands to the name: field. So each variant
                // folder must be a direct child of the job folder, or ffmpeg would write to a
                // different place than the job expects.
                if (Path.Combine(hlsRemuxJob.OutputFolder, variantOutputFolderName).Replace("\\", "/") !=
                    variant.Job.OutputFolder.Replace("\\", "/"))
                {
                    throw new NotImplementedException(
                        "The variant output folder must be immediately under the job's output folder.  More sophisticated arrangements are not currently supported.");
                }
                // This always ends the variant's entry, whether it carries audio, video or both.
                varStringMapBuilder.Append(",name:" + variantOutputFolderName);
            }

            command.Append(mapOptions.ToString());

            // Stream copy only. The -map options gathered in mapOptions come after all the "-i"
            // inputs, as ffmpeg requires.
            command.Append(audioInputFileIndex >= 0 ? " -c:a copy" : " -an");
            command.Append(videoInputFileIndex >= 0 ? " -c:v copy" : " -vn");
            command.Append(" -copyts");

            if (fragmented && !needsTimestampOffset)
            {
                // This filter sets the first video packet's PTS to 0 (not(not(0)) is 0) and leaves
                // every other PTS as it is. It is skipped when an input was already shifted for a
                // negative start.
                command.Append(" -bsf:v setts=pts='not(not(N))*PTS'");
            }

            // Trim removes the space that the first entry starts with.
            var varStringMap = varStringMapBuilder.ToString().Trim();
            command.Append(" -var_stream_map \"");
            command.Append(varStringMap);
            command.Append("\"");

            command.Append(fragmented ? " -hls_flags single_file+independent_segments" : " -hls_flags independent_segments");
            command.Append(" -hls_playlist_type vod");
            command.Append(fragmented ? " -hls_segment_type fmp4" : " -hls_segment_type mpegts");
            command.Append(" -hls_list_size 0");
            // This fails when the job has no variants, because the loop never set the duration.
            ChkExpect.IsNotNull(segmentDuration, nameof(segmentDuration));
            command.Append($" -hls_time {segmentDuration.Value}");
            var hlsSegmentFilename = fragmented ? "%v/fragmented.mp4" : "%v/%05d.ts";
            hlsSegmentFilename = Path.Combine(hlsRemuxJob.OutputFolder, hlsSegmentFilename).Replace("\\", "/").UnlexArg();
            command.Append(" -hls_segment_filename " + hlsSegmentFilename);
            command.Append(" -f hls");
            var hlsVariantPlaylistFilename =
                Path.Combine(hlsRemuxJob.OutputFolder, "%v", FileLocations.HlsVariantPlaylistFilename)
                    .Replace("\\", "/")
                    .UnlexArg();

            command.Append(" " + hlsVariantPlaylistFilename);

            killToken.ThrowIfCancellationRequested();

            Directory.CreateDirectory(hlsRemuxJob.OutputFolder);

            Task<double>[] iPhoneBandwidthEstimationTasks = null;
            // The estimates start before ffmpeg runs and are collected after it exits, so both run
            // at the same time.
            if (enableIPhoneBandwidthEstimation)
            {
                iPhoneBandwidthEstimationTasks = hlsRemuxJob.EstimateBandwidthsForIPhone(
                    hlsProbe, killToken, mediaFileRegistry, progressNode?.CreateNode(1));
            }

            var result = new ProcessRunner(timeLimit, null, CancellationToken.None, killToken)
                .Run(FfmpegTalmevelPath, command.ToString());

            // A timeout or cancellation gives a result type other than ExitCode, so it fails here
            // as well.
            ChkExpect.IsTrue(
                result.Type == ProcessResultType.ExitCode && result.ExitCode.HasValue &&
                result.ExitCode.Value == 0,
                "Ffmpeg failed during HLS remux operation.  {0}", result);

            // Progress stops at 98% until the master playlist has been recalculated and saved.
            progressTracker?.ClampAndSetProgress(0.98);

            double?[] iPhoneBandwidthEstimates = null;
            if (enableIPhoneBandwidthEstimation)
            {
                iPhoneBandwidthEstimates = new double?[iPhoneBandwidthEstimationTasks.Length];
                var iPhoneBandwidthEstimationExceptions = new List<Exception>();
                for (var i = 0; i < iPhoneBandwidthEstimates.Length; i++)
                {
                    try
                    {
                        // Result blocks until each task finishes. A failed estimate is left null
                        // and logged, and the master playlist is still written.
                        iPhoneBandwidthEstimates[i] = iPhoneBandwidthEstimationTasks[i].Result;
                    }
                    catch (Exception e)
                    {
                        iPhoneBandwidthEstimates[i] = null;
                        iPhoneBandwidthEstimationExceptions.Add(e);
                    }
                }

                if (iPhoneBandwidthEstimationExceptions.Count > 0)
                {
                    var exception = new AggregateException(
                        "Failed to get bandwidth estimates.", iPhoneBandwidthEstimationExceptions);
                    ApplicationLogger.LogSafe(
                        EventDefinition.HlsProbe_IPhoneBandwidthMeasurementsFailed, loggingContext, exception);
                }
            }

            var masterPlaylist = hlsRemuxJob.CreateMasterPlaylist();
            masterPlaylist.RecalculateBandwidthsAndTargetDurations(
                hlsProbe, iPhoneBandwidthEstimates,
                hlsRemuxJob.OutputFolder, killToken);
            var targetMasterManifestFilePath = Path.Combine(
                hlsRemuxJob.OutputFolder, FileLocations.HlsMasterManifestFilename);
            masterPlaylist.Save(targetMasterManifestFilePath);

            progressTracker?.MarkAsComplete();
        }

        /// <summary>
        ///     Returns the resize clause based on the given resize mode and size parameters.
        /// </summary>
        /// <param name="resizeMode">The resize mode to use.</param>
        /// <param name="size">The size to use.</param>
        public static string ResizeClause(Size size, ResizeMode resizeMode)
        {
            ChkArg.IsNotNull(size, nameof(size));

            // The clone prevents side-effects from surprising our caller.
            var clonedSize = size.Clone();

            // Adjust sizes to ensure they are even.
            // Extra precaution on windows since libx encoder sometimes fails with an odd number.
            clonedSize.Width += clonedSize.Width % 2;
            clonedSize.Height += clonedSize.Height % 2;

            // A -2 dimension, as in "scale=-2:720", keeps the aspect ratio and makes that dimension even.

            switch (resizeMode)
            {
                case ResizeMode.Crop:
                    // The crop is anchored at the top-left corner, and min() stops it from being
                    // larger than the input.
                    return $@"crop=min({clonedSize.Width}\,iw):min({clonedSize.Height}\,ih):0:0";
                case ResizeMode.Distort:
                    return $@"scale={clonedSize.Width}:{clonedSize.Height}";
                case ResizeMode.Letterbox:
                    // sar is taken into account when we resize, because the displayed width of the video is iw*sar.
                    // We need to take this into account to avoid pillarboxing
                    // Note: In FFmpeg, iw and ih variables stand for the width and height of the input video.
                    // https://ffmpeg.org/ffmpeg-utils.html#Expression-Evaluation
                    string scaleString = $"scale=(iw*sar)*min({clonedSize.Width}/(iw*sar)\\,{clonedSize.Height}/ih):ih*min({clonedSize.Width}/(iw*sar)\\,{clonedSize.Height}/ih)";
                    string padString = $"pad={clonedSize.Width}:{clonedSize.Height}:({clonedSize.Width}-iw*min({clonedSize.Width}/iw\\,{clonedSize.Height}/ih))/2:({clonedSize.Height}-ih*min({clonedSize.Width}/iw\\,{clonedSize.Height}/ih))/2";
                    // FFmpeg uses ',' char as a special character, so we need to escape it.
                    return $"{scaleString},{padString}";
                case ResizeMode.ScaleUniformToWidth:
                    return $@"scale={clonedSize.Width}:-2";
                case ResizeMode.ScaleUniformToHeight:
                    return $@"scale=-2:{clonedSize.Height}";
                case ResizeMode.ZoomCrop:
                    // This scales up until both sides cover the target, then crops the overflow to
                    // the exact size.
                    string zoomString = $"scale={clonedSize.Width}:{clonedSize.Height}:force_original_aspect_ratio=increase";
                    string cropString = $@"crop=min({clonedSize.Width}\,iw):min({clonedSize.Height}\,ih)";
                    // FFmpeg uses ',' char as a special character, so we need to escape it.
                    return $@"{zoomString},{cropString}";
                case ResizeMode.DownScaleWithPadding:
                    // This scales down only (a smaller input keeps its size) to fit inside the target, keeping the
                    // aspect ratio, then pads the rest of the target, centred.
                    string downScaleString = $@"scale=w=min({clonedSize.Width}\,iw):h=min({clonedSize.Height}\,ih):force_original_aspect_ratio=decrease";
                    string downPadString = $"pad={clonedSize.Width}:{clonedSize.Height}:(ow-iw)/2:(oh-ih)/2";
                    return $"{downScaleString},{downPadString}";
                default:
                    throw new NotImplementedException($"{nameof(ResizeMode)}.{resizeMode}");
            }
        }

        /// <summary>
        ///     Shifts the input video file's recorded timeline by the amount specified, and writes the file to an output file.
        /// </summary>
        /// <param name="inputFile">The path to the input file.</param>
        /// <param name="outputFile">The path where the time shifted file will be created at.</param>
        /// <param name="shiftSeconds">The time shift to apply to this video in seconds.</param>
        public void ShiftTime(string inputFile, string outputFile, double shiftSeconds, CancellationToken cancellationToken)
        {
            ChkArg.IsNotNullOrWhiteSpace(inputFile, nameof(inputFile));
            ChkArg.IsNotNullOrWhiteSpace(outputFile, nameof(outputFile));

            // ffmpeg has trouble with destinations that contain backslashes, so swap them out ahead of time.
            inputFile = inputFile.Replace(@"\", @"/");
            outputFile = outputFile.Replace(@"\", @"/");

            var inputFileInfo = new FileInfo(inputFile);

            ChkExpect.IsTrue(inputFileInfo.Exists, "The input file does not exist: {0}", inputFile);

            Directory.CreateDirectory(Path.GetDirectoryName(outputFile));

            // -copyts keeps the shifted timestamps. Without it, ffmpeg would normalise the output
            // back to start at zero.
            var args = $"-itsoffset {StringHelpers.ToCultureInvariantString(shiftSeconds)} -i {inputFile.UnlexArg()}" +
                       $" -copyts -c:v copy -c:a copy {outputFile.UnlexArg()}";

            // Allow time proportional to the input file size.
            var timeLimit = TimeSpan.FromSeconds(20 + (5 * inputFileInfo.Length / 1e6));

            var result = new ProcessRunner(timeLimit, null, CancellationToken.None, cancellationToken)
                .Run(FfmpegTalmevelPath, args);

            if (result.Type != ProcessResultType.ExitCode || !result.ExitCode.HasValue || result.ExitCode.Value != 0)
            {
                throw new InvalidOperationException("Failed to use ffmpeg to shift timestamps.\n" + result);
            }
        }

        /// <summary>
        ///    Changes the input frames per second for video, and writes to destination file.
        ///    Note: The video must have no audio track.
        /// </summary>
        /// <param name="sourceFile">The file to read the video from</param>
        /// <param name="destFile">The file where the video is written.</param>
        /// <param name="fps">Frames per seconds</param>
        public void ChangeVideoFpsNoAudio(string sourceFile, string destFile, double fps)
        {
            ChkArg.IsNotNullOrWhiteSpace(sourceFile, nameof(sourceFile));
            ChkArg.IsNotNullOrWhiteSpace(destFile, nameof(destFile));

            if (!File.Exists(sourceFile))
            {
                throw new FileNotFoundException(sourceFile);
            }

            // The check is case-sensitive, so ".FLV" is rejected.
            ChkArg.IsTrue(destFile.EndsWith(".flv"), "Destination file {0} must have extension .flv", destFile);

            ChkArg.IsFalse(sourceFile.StartsWith(@"\\") || sourceFile.StartsWith(@"//"),
                           "sourceFile cannot be a UNC path.  Value was:  " + sourceFile);

            ChkArg.IsFalse(destFile.StartsWith(@"\\") || destFile.StartsWith(@"//"),
                           "destFile cannot be a UNC path.  Value was:  " + destFile);

            var destinationFileInfo = new FileInfo(destFile);
            destinationFileInfo.Directory.Create();

            // The limit is two hours, because this re-encodes every frame instead of copying.
            var pr = new ProcessRunner(new TimeSpan(2, 0, 0));

            var inputArg = $"-i {TerminalUtil.UnlexArg(sourceFile)}";
            var noAudioTrack = "-an";
            var fpsArg = $"-filter:v fps={StringHelpers.ToCultureInvariantString(fps)}";
            // If we would end up having fewer frames after interpolation, we must disable frame drops or encoding would fail.
            var videoSyncArg = "-vsync 0";
            // -qscale:v 0 keeps the quality from degrading after we change FPS.
            var copyQualityArg = "-qscale:v 0";
            var codecArg = "-c:v flv";
            var destinationFileArg = TerminalUtil.UnlexArg(destFile);

            var args = $"{inputArg} {fpsArg} {videoSyncArg} {noAudioTrack} {copyQualityArg} {codecArg} {destinationFileArg}";

            var result = pr.Run(FfmpegTalmevelPath, $"-y -hide_banner -loglevel warning {args}");

            if (result.ExitCode != 0)
            {
                throw new InvalidOperationException("Ffmpeg video frames per second conversion operation failed. " + result);
            }
        }
    }
}
