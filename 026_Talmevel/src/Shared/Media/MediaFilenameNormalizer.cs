using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Media.Properties;
using System;
using System.Collections.Generic;
using System.IO;

namespace Talmevel.Shared.Media
{
    /// <summary>
    /// Maps extensions to replacements by changing only the extension; the directory and stem are
    /// kept.
    /// </summary>
    public static class MediaFilenameNormalizer
    {
        /// <summary>
        /// Dictionary of file extensions that need normalization
        /// Key is the extension we require, value is the extension we should use
        /// </summary>
        public static readonly Dictionary<string, string> NormalizedExtensions
                = new Dictionary<string, string>()
                    {
                        {".mov", ".mp4"},
                        {".f4v", ".m4v"},
                        {".f4a", ".m4a"},
                        {".mod", ".mpg"},
                    };

        /// <summary>
        /// Determines whether filename passed in requires normalization
        /// </summary>
        public static bool RequiresNormalization(string filename)
        {
            // Throws on null or empty. Returns false whenever the setting is off, even for listed
            // extensions.
            ChkArg.IsNotNullOrEmpty(filename, "filename");
            return Talmevel.Media.Properties.Settings.Default.FilenameNormalizationEnabled
                && NormalizedExtensions.ContainsKey(Path.GetExtension(filename).ToLowerInvariant());
        }

        /// <summary>
        /// Normalizes the filename passed in if required
        /// </summary>
        /// <param name="shouldCopyFile">If true, makes a copy of the file under the normalized filename</param>
        /// <returns>Normalized filename</returns>
        public static string NormalizeFilename(string filename, bool shouldCopyFile)
        {
            ChkArg.IsNotNullOrEmpty(filename, "filename");

            // Lowercased so ".MOV" matches. Unlike RequiresNormalization, this method does not
            // consult the setting.
            string extension = Path.GetExtension(filename).ToLower();

            string normalizedFilename = filename;

            if (NormalizedExtensions.ContainsKey(extension.ToLower()))
            {
                // Path.Combine does NOT allow something to be combined with itself.
                // the called adds this complexity.  We must handle this ourselves.
                string normalizedFileDir = Path.GetDirectoryName(filename);
                // Example: "dir/clip.MOV" becomes "dir/clip.mp4".
                string normalizedFileName = Path.GetFileNameWithoutExtension(filename) + NormalizedExtensions[extension];
                normalizedFilename = PathHelpers.PathCombine(normalizedFileDir, normalizedFileName);

                // An existing file under the normalized name is left as is and not overwritten.
                // Without the check, File.Copy would throw.
                if (shouldCopyFile && !File.Exists(normalizedFilename))
                {
                    File.Copy(filename, normalizedFilename);
                }
            }

            return normalizedFilename;
        }
    }
}
