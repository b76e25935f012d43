using System;
using System.Diagnostics;
using System.IO;

namespace Talmevel.Tests.Media
{
    /// <summary>
    /// Small media the media tests make with Debian's ffmpeg (found by the code through the FfmpegInstallFolder setting
    /// in web.json): two seconds of 160x120 test pattern and 1 kHz tone, once per test run.
    /// </summary>
    public static class TestMedia
    {
        private static readonly Lazy<string> folder = new Lazy<string>(() =>
        {
            // A folder of this run's own (other runs may be at work beside it); earlier runs' folders go after a day.
            foreach (var stale in Directory.GetDirectories(Path.GetTempPath(), "talmevel-media-*"))
            {
                try
                {
                    if (Directory.GetCreationTimeUtc(stale) < DateTime.UtcNow.AddDays(-1)) Directory.Delete(stale, true);
                }
                catch (IOException) { }
            }
            var path = Path.Combine(Path.GetTempPath(), "talmevel-media-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            Ffmpeg(path, "-f lavfi -i testsrc=size=160x120:rate=15 -f lavfi -i sine=frequency=1000:sample_rate=22050 -t 2 "
                + "-c:v libx264 -preset ultrafast -g 15 -pix_fmt yuv420p -c:a aac -b:a 32k -shortest av.mp4");
            // One second of black, then the pattern: the non-black thumbnail must come from the pattern.
            Ffmpeg(path, "-f lavfi -i color=black:size=160x120:rate=15:duration=1 -f lavfi -i testsrc=size=160x120:rate=15:duration=1 "
                + "-filter_complex [0:v][1:v]concat=n=2:v=1 -c:v libx264 -preset ultrafast -pix_fmt yuv420p blackfirst.mp4");
            return path;
        });

        public static string Folder => folder.Value;

        public static string AudioVideo => Path.Combine(Folder, "av.mp4");

        public static string BlackFirst => Path.Combine(Folder, "blackfirst.mp4");

        /// <summary>
        /// A fresh empty folder under the media folder.
        /// </summary>
        public static string NewFolder()
        {
            var path = Path.Combine(Folder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        public static void Ffmpeg(string workingFolder, string arguments)
        {
            var start = new ProcessStartInfo("ffmpeg", "-v error -y " + arguments)
            {
                WorkingDirectory = workingFolder,
                UseShellExecute = false,
                RedirectStandardError = true
            };
            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException("ffmpeg " + arguments + " failed: " + error);
                }
            }
        }
    }
}
