using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Talmevel.Common;

namespace Talmevel.Shared
{
    /// <summary>
    /// Helper methods for working with SSF (IIS-Smooth Streaming Format)
    /// </summary>
    public static class SSFHelper
    {
        /// <summary>
        /// Fixes up the specified manifest by replacing every occurrence of the source prefix (case-insensitive) with the target prefix.
        /// </summary>
        /// <param name="input">The input stream.</param>
        /// <param name="sourcePrefix">Source prefix.</param>
        /// <param name="targetPrefix">Target prefix.</param>
        /// <returns>System.IO.Stream.</returns>
        public static Stream FixupManifest(Stream input, string sourcePrefix, string targetPrefix)
        {
            string manifest = null;

            // Disposing the reader also closes the input stream, so the caller must not reuse it
            // after this call.
            using (StreamReader reader = new StreamReader(input))
            {
                manifest = reader.ReadToEnd();
            }

            // The source prefix is escaped so it matches literally, and case is ignored. The
            // target prefix is still read as a replacement pattern, so a "$" in it is treated as a
            // group reference.
            manifest = Regex.Replace(manifest, Regex.Escape(sourcePrefix), targetPrefix, RegexOptions.IgnoreCase);

            // The result is always UTF-8 encoded and positioned at the start, whatever encoding
            // the input had.
            return new MemoryStream(Encoding.UTF8.GetBytes(manifest));
        }

        /// <summary>
        /// Determines whether the specified path is a manifest.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>True iff the specified file name is a manifest</returns>
        public static bool IsManifest(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            string extension = Win32.GetFileExtension(path);
            // The comparison is ordinal and case-sensitive, so ".ISM" is not a manifest.
            return String.Equals(extension, ".ism") ||
                   String.Equals(extension, ".ismc");
        }
    }
}
