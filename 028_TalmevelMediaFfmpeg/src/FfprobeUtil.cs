using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using Newtonsoft.Json;

using Talmevel.Common;
using Talmevel.Common.Media;
using Talmevel.Numerics.Long1;
using Talmevel.Platform;
using Talmevel.Log.Application;

namespace Talmevel.Media.Ffmpeg
{
    /// <summary>
    /// Class used for executing ffprobe operations
    /// </summary>
    public class FfprobeUtil
    {
        /// <summary>
        /// Captures the first CSV field after "packet,", an optional minus sign then digits and
        /// dots, and ignores the rest of that line.
        /// </summary>
        internal static Regex RegexForGetFirstPts = new Regex(@"packet,(-{0,1}[\d\.]+)[^\r\n]*");

        /// <summary>
        /// ffmpeg configuration instance holding version specific configuraiton
        /// 
        /// this configuration instance is the basis of comparison for all operaitons
        /// </summary>
        public FfmpegConfig FfmpegConfig { get; }        
        
        /// <summary>
        /// The actual filename used as the ffprobe.exe.
        /// </summary>
        static string FfprobeBinaryName
        {
            // Only the executable name differs by platform; the install folder is resolved
            // separately from the configured version.
            get {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                    return "ffprobe.exe";
                return "ffprobe";
            }
        }

        /// <summary>
        /// Gets the full path to ffprobe.
        /// 
        /// This is *always* the ffmpeg build from the Talmevel version.
        /// </summary>
        public string FfprobePath
        {
            get
            {
                string ffprobeFileName = Path.Combine(FfmpegUtil.GetFfmpegInstallFolder(this.FfmpegConfig.TalmevelVersion), FfprobeBinaryName);
                // Checked on every access, so a missing binary fails with a clear install error
                // before any process is started.
                if (!File.Exists(ffprobeFileName))
                {
                    throw new FfmpegNotInstalledException(this.FfmpegConfig.TalmevelVersion, ffprobeFileName);
                }

                return ffprobeFileName;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FfprobeUtil" /> class.
        /// </summary>
        /// <param name="ffmpegConfig">The ffmpeg config instance to be used.</param>
        public FfprobeUtil(FfmpegConfig ffmpegConfig)
        {
            this.FfmpegConfig = ffmpegConfig;
        }

        /// <summary>
        /// Gets the timestamp of the first packet or frame in a file.
        /// </summary>
        /// <param name="filename">The path to a video or audio file.</param>
        /// <param name="selectStreams"> See ffprobe's -select_streams flag.  Example: "v:0,a:0,t".
        /// Pass null to let ffprobe select the stream.  We recommend "v:0" for video and "a:0" for audio.</param>
        /// <param name="cancellationToken">A cancellation token to cancel ffprobe.</param>
        /// <returns>
        /// The (start) timestamp, in seconds, of the first packet, or null if the file contains no packets.
        /// Note that this is *not* the standard nomenclature.  In the context of a list of packets,
        /// "start" more often means the start of data, as opposed to the start of the first packet (its PTS).
        /// Similarly, we return the PTS of the packet, *not* the start of its data.
        /// However, because *we* are trying to find the start of the media, it makes sense to give the output
        /// name "firstPtsTimeSeconds."  The name "firstStartPtsTimeSeconds" would be more consistent with the ffprobe output,
        /// but is also more confusing.
        /// </returns>
        public double? GetFirstPts(string filename, string selectStreams, CancellationToken cancellationToken)
        {
            ChkArg.FileExists(filename, filename);

            // Stays null only on the "N/A" path; every other path either assigns it or throws.
            double? firstPtsTimeSeconds = null;
            StringBuilder args = new StringBuilder("-hide_banner");
            if (selectStreams != null)
            {
                args.Append(" -select_streams ");
                args.Append(selectStreams);
            }
            // The read interval seeks near the start and reads one packet, so the first packet is
            // probed without scanning the whole file.
            args.Append(" -print_format csv -show_entries packet=pts_time -read_intervals -59:59%+#1 ");
            // The path is passed through UnlexArg so spaces and quotes survive as a single
            // argument.
            args.Append(TerminalUtil.UnlexArg(filename));

            // A 30 second limit bounds the probe; a timeout or cancellation falls into the failure
            // branch below.
            ProcessRunner ffprobeRunner = new ProcessRunner(
                new TimeSpan(0, 0, 30),
                cancellationToken: cancellationToken);
            ProcessResult result = ffprobeRunner.Run(FfprobePath, args.ToString());
            // A null Output counts as failure as well, because it is trimmed and parsed next.
            if (!(result.Type == ProcessResultType.FinishedWithoutCancelling && result.ExitCode == 0 && result.Output != null))
            {
                // Since there's no reason we should ever fail, this is an exception, not a bad ReturnType.
                throw new InvalidOperationException("Failed to get the first PTS timestamp using ffprobe.\n" + result);
            }
            // Trimming removes trailing line breaks so the prefix check and the regex see the CSV
            // line itself.
            string stdout = result.Output.Trim();

            // This indicates the absence of any matching packets across the cut.
            // Pts doesn't make sense for audio packets, but they still exist, so we previously saw this response.
            if (stdout.StartsWith("packet,N/A"))
                return firstPtsTimeSeconds;

            Match match = RegexForGetFirstPts.Match(stdout);
            // Output that does not start with "packet," means ffprobe answered in an unexpected
            // form, which is treated as an error, not as an empty result.
            ChkExpect.IsTrue(match.Success, "Failed to parse stdout.\n{0}", result);
            ChkExpect.IsTrue(match.Groups.Count >= 2, "Unexpected number of capture groups in regex match.");
            double firstPtsTimeBaseUnits;
            // double.TryParse uses the invariant culture, so a decimal comma locale still reads
            // "1.5".
            if (double.TryParse(match.Groups[1].Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out firstPtsTimeBaseUnits))
                firstPtsTimeSeconds = firstPtsTimeBaseUnits;
            else
                throw new InvalidOperationException(string.Format("Failed to parse {0} (from stdout) as double.\n{1}", stdout, result));

            return firstPtsTimeSeconds;
        }

        /// <summary>
        /// Invokes ffprobe with the -show_packet flag on the specified file. ffprobe gathers information on each
        /// individual packet of a media file.
        /// </summary>
        /// <param name="inputFilePath">The file path of a video container file (e.g., mp4, wmv, avi, mkv) or 
        /// an audio container file (e.g., m4a, aac, wav, mp3).</param>
        /// <param name="stdoutHandler">
        /// The Action<string> that gets passed each stdout data receipt queued by ffprobe.
        /// Used to parse and process the data gathered by ffprobe's packet scan.
        /// </param>
        /// <param name="stderrHandler">
        /// The Action<string> that gets passed each stderr data receipt queued by ffprobe.
        /// Used to log and process any error output ffprobe might give.
        /// </param>
        public virtual void ExecuteShowPackets(string inputFilePath, Action<string> stdoutHandler, Action<string> stderrHandler = null)
        {
            // Backslashes become forward slashes before quoting, so the same path string works on
            // every platform.
            string quotedInputFilePath = TerminalUtil.UnlexArg(inputFilePath.Replace('\\', '/'));

            // "-v quiet" keeps log text out of stdout, so the handler receives only compact packet
            // records.
            var cmdLineArgs = "-v quiet -threads 2 -print_format compact" + // Turns off the extra outputs, we're in silent mode
            " -show_packets " + quotedInputFilePath;       // Show all information about each packet

            ExecuteFfprobe(
                FfprobePath,
                cmdLineArgs,
                stdoutHandler,
                stderrHandler);
        }

        /// <summary>
        /// Invokes ffprobe with the -show_frames flag. Useful for indexing the incoming bytes
        /// with respect to groups of pictures.
        /// 
        /// </summary>
        /// <param name="filename">The file path of a video container file (e.g., mp4, wmv, avi, mkv) or 
        /// an audio container file (e.g., m4a, aac, wav, mp3).</param>
        /// <param name="stdoutHandler">
        /// The Action<string> that gets passed each stdout data receipt queued by ffprobe.
        /// Used to parse and process the data gathered by ffprobe's frame scan.
        /// </param>
        /// <param name="stderrHandler">
        /// The Action<string> that gets passed each stderr data receipt queued by ffprobe.
        /// Used to log and process any error output ffprobe might give.
        /// </param>       
        public void ExecuteShowFirstFrame(string filename, string streamSelect, Action<string> stdoutHandler, Action<string> stderrHandler = null)
        {
            ChkArg.IsNotNull(filename, nameof(filename));
            ChkArg.FileExists(filename);

            // The parameter is replaced by its quoted form, so it must not be used as a file path
            // after this line.
            filename = TerminalUtil.UnlexArg(filename.Replace('\\', '/'));

            // An empty string leaves a double space in the arguments, which the command line
            // ignores.
            string streamSelectString = streamSelect == null ? "" : "-select_streams " + streamSelect;

            // Reads only the first frame from the start, the same interval as GetFirstPts.
            var cmdLineArgs = "-v quiet -print_format compact " + streamSelectString + " -show_frames -read_intervals -59:59%+#1 " + filename;

            ExecuteFfprobe(
                FfprobePath,
                cmdLineArgs,
                stdoutHandler,
                stderrHandler);
        }

        public virtual void ExecuteShowFrames(string inputFilePath, Action<string> stdoutHandler, Action<string> stderrHandler = null)
        {
            string quotedInputFilePath = TerminalUtil.UnlexArg(inputFilePath.Replace('\\', '/'));

            // Unlike the packet scan, this decodes frames, so it is given four threads.
            var cmdLineArgs = "-v quiet -threads 4" +
                " -print_format compact" +
                " -show_frames " + quotedInputFilePath;

            ExecuteFfprobe(
                FfprobePath,
                cmdLineArgs,
                stdoutHandler,
                stderrHandler);
        }

        /// <summary>
        /// Runs ffprobe, passing the -show_streams flag and utilizing the compact version of the output.
        /// ffprobe -v quiet -print_format json=[OPTIONS] -show_streams -show_format [INPUT_FILE_LOCATION]
        /// </summary>
        /// <param name="inputFilePath">The path to the requested media file.</param>
        public virtual string ExecuteShowStreams(string inputFilePath, CancellationToken token)
        {
            string quotedInputFilePath = TerminalUtil.UnlexArg(inputFilePath.Replace('\\', '/'));

            // The token is never passed on, so a run started here cannot be cancelled through it.
            string cmdLineArgs = "-v quiet -print_format json=compact=1 -show_streams -show_format " + quotedInputFilePath;

            // Returns raw stdout without checking the exit code; callers must handle null or empty
            // output.
            return ExecuteFfprobe(FfprobePath, cmdLineArgs);
        }

        public virtual List<(double, double)> ExecuteVideoSignalStats(string inputFilePath)
        {
            // The lavfi movie source takes a filename inside a filter string, so the working
            // directory is switched and only the bare name goes into the filter, keeping path
            // separators out of the filter syntax.
            string movieDir = Path.GetDirectoryName(inputFilePath);
            string movieFile = Path.GetFileName(inputFilePath);

            string output;
            string oldCurrentDirectory = Directory.GetCurrentDirectory();
            // This changes the working directory for the whole process, which affects any other
            // thread that resolves relative paths meanwhile.
            Directory.SetCurrentDirectory(movieDir);
            try
            {
                output = ExecuteFfprobe(
                    FfprobePath,
                    "-v quiet -f lavfi -i movie=\"" + movieFile
                        + "\",signalstats -show_entries frame=pkt_pts_time:frame_tags=lavfi.signalstats.YDIF -of csv");
            }
            finally
            {
                // Restored in finally so a failed probe does not leave the process in the movie's
                // directory.
                Directory.SetCurrentDirectory(oldCurrentDirectory);
            }

            // Each CSV row is "frame,pts,ydif"; Skip(1) drops the "frame" label and Take(2) keeps
            // at most pts and YDIF.
            var lines = from l in output.Split(new[] { '\n', '\r' })
                        where !string.IsNullOrWhiteSpace(l)
                        select l.Split(',').Skip(1).Take(2);

            List<(double, double)> lineValues = new List<(double, double)>();
            List<IEnumerable<string>> failedLines = new List<IEnumerable<string>>();
            foreach (IEnumerable<string> line in lines)
            {
                // Defaults are only used when a parse fails, and those rows are dropped, so -1
                // never reaches the result.
                double pts = -1.0;
                double YDiff = 0.0;
                bool parseSuccess = false;

                // Some lines have one entry, some have two.
                // Specifically, the first parsed line has just an entry for PTS, and no entry for YDiff, as there is no
                // previous frame to diff against. We don't want to log this so we do a switch on the count
                if (line.Count() == 1)
                {
                    parseSuccess = double.TryParse(line.First(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out pts);
                }
                else if (line.Count() == 2)
                {
                    parseSuccess = double.TryParse(line.First(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out pts);
                    parseSuccess &= double.TryParse(line.Skip(1).First(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out YDiff);
                }

                if (parseSuccess)
                {
                    lineValues.Add((pts, YDiff));
                }
                else
                {
                    failedLines.Add(line);
                }
            }

            // Unparseable rows are logged together once, not thrown, so one bad row does not lose
            // the whole series.
            if (failedLines.Any())
            {
                string linesSeperatedByNewlines = string.Join("\n", failedLines.Select(failedLine => string.Join(",", failedLine)));
                ApplicationLogger.LogSafe(EventDefinition.FfprobeUtil_YdiffOutput_UnprocessableLines, linesSeperatedByNewlines);
            }

            return lineValues;
        }

        /// <summary>
        /// Attempts to execute ffprobe with the given arguments and returns its standard output.
        /// </summary>
        /// <param name="ffprobeLocation">The path to the ffprobe to execute.</param>
        /// <param name="ffprobeArgs">The command line args that gets passed to ffprobe.</param>
        /// <returns>The standard output of ffprobe.</returns>
        public virtual string ExecuteFfprobe(string ffprobeLocation, string ffprobeArgs)
        {
            // No timeout or cancellation is set here, so this call waits for ffprobe to finish.
            ProcessRunner ffprobeRunner = new ProcessRunner();

            ProcessResult result = ffprobeRunner.Run(ffprobeLocation, ffprobeArgs);
            return result.Output;
        }

        /// <summary>
        /// Attempts to execute ffprobe with the given arguments.
        /// </summary>
        /// <param name="ffprobeLocation">The path to the ffprobe to execute.</param>
        /// <param name="stdoutHandler">The Action<string> that gets passed stdout data by ffprobe.</param>
        /// <param name="stderrHandler">The Action<string> that gets passed stderr data by ffprobe.</param>
        /// <param name="ffprobeArgs">The command line args that gets passed to ffprobe.</param>
        public virtual void ExecuteFfprobe(string ffprobeLocation, string ffprobeArgs, Action<string> stdoutHandler, Action<string> stderrHandler)
        {
            ProcessRunner ffprobeRunner = new ProcessRunner(
                stdoutHandler: ((object sender, DataReceivedEventArgs args) =>
                {
                    // Handler exceptions are logged and swallowed, so a faulty parser cannot break
                    // output reading; the run continues.
                    try
                    {
                        // A null Data marks end of stream; handlers receive an empty string for it
                        // instead of null.
                        stdoutHandler?.Invoke(args.Data ?? string.Empty);
                    }
                    catch (Exception ex)
                    {
                        ApplicationLogger.LogSafe(EventDefinition.FfprobeUtil_StdoutHandlerException, ex);
                    }
                }),
                stderrHandler: (object sender, DataReceivedEventArgs args) =>
                {
                    try
                    {
                        stderrHandler?.Invoke(args.Data ?? string.Empty);
                    }
                    catch (Exception ex)
                    {
                        ApplicationLogger.LogSafe(EventDefinition.FfprobeUtil_StderrHandlerException, ex);
                    }
                }
            );

            ProcessResult result = ffprobeRunner.Run(ffprobeLocation, ffprobeArgs);

            // Only the exit code is checked; a non-zero exit throws with the runner's message,
            // after the handlers have already seen all output.
            if (result.ExitCode != 0)
            {
                throw new Exception(result.ToMessage(false, true));
            }
        }
    }
}
