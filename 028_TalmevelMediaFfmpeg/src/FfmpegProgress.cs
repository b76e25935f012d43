using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Talmevel.Media.Ffmpeg
{
    /// <summary>
    /// The progress ffmpeg reports on stderr while it encodes ("frame=... time=00:01:02.50 bitrate=..."), against the
    /// duration of the content being encoded.
    /// </summary>
    public class FfmpegProgress
    {
        private static readonly Regex TimeRegex = new Regex(@"time=\s*(?<hours>\d+):(?<minutes>\d\d):(?<seconds>\d\d(\.\d+)?)");

        /// <summary>
        /// Time as a percentage of the content's duration (not clamped).
        /// </summary>
        public double PercentComplete { get; private set; }

        public static bool TryParse(string line, TimeSpan contentDuration, out FfmpegProgress progress)
        {
            progress = null;
            var match = line == null ? null : TimeRegex.Match(line);
            if (match == null || !match.Success || contentDuration <= TimeSpan.Zero)
            {
                return false;
            }

            var time = TimeSpan.FromHours(int.Parse(match.Groups["hours"].Value, CultureInfo.InvariantCulture))
                + TimeSpan.FromMinutes(int.Parse(match.Groups["minutes"].Value, CultureInfo.InvariantCulture))
                + TimeSpan.FromSeconds(double.Parse(match.Groups["seconds"].Value, CultureInfo.InvariantCulture));
            progress = new FfmpegProgress { PercentComplete = 100.0 * time.TotalSeconds / contentDuration.TotalSeconds };
            return true;
        }
    }
}
