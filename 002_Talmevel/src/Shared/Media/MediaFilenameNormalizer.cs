namespace Talmevel.Shared.Media
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Provides methods for normalizing the file extensions of MP4 files.
    /// </summary>
    public static class MediaFilenameNormalizer
    {
        /// <summary>
        /// Determines if the specified filename is one which requires normalization.
        /// </summary>
        /// <param name="filename">The filename to check.</param>
        /// <returns>True if the filename requires normalization, false otherwise.</returns>
        public static bool RequiresNormalization(string filename)
        {
            ChkArg.IsNotNullOrEmpty(filename, "filename");

            // Check if filename normalization is enabled. Place this check here to centralize the use of the setting to a single location.
            if (!Settings.Default.FilenameNormalizationEnabled)
            {
                return false;
            }

            // The extension is lowercased because the dictionary keys are lowercase and the
            // dictionary uses the default case-sensitive comparer.
            return NormalizedExtensions.ContainsKey(Win32.GetFileExtension(filename).ToLowerInvariant());
        }

        /// <summary>
        /// Normalize the specified filename.
        /// </summary>
        /// <param name="filename">The filename to normalize.</param>
        /// <param name="shouldCopyFile">true to copy the file, false otherwise.</param>
        /// <returns>The normalized filename.</returns>
        public static string NormalizeFilename(string filename, bool shouldCopyFile)
        {
            ChkArg.IsNotNullOrEmpty(filename, "filename");

            // ToLower is culture-sensitive, unlike the ToLowerInvariant used in
            // RequiresNormalization.
            var extension = Win32.GetFileExtension(filename).ToLower();
            var returnValue = filename;

            if (NormalizedExtensions.ContainsKey(extension.ToLower()))
            {
                // The result keeps the directory and base name and swaps only the extension. For
                // example, "clip.MOV" becomes "clip.mp4".
                returnValue = Win32.PathCombine(Win32.GetDirectoryName(filename),
                    String.Format("{0}{1}", Win32.GetFileNameWithoutExtension(filename), NormalizedExtensions[extension]));

                // Only copy the file if requested and it does not exist yet.
                if (shouldCopyFile && !File.Exists(returnValue))
                {
                    File.Copy(filename, returnValue);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the map of file extensions which are normalized to a specified format.
        /// Key is the extension to match, the value is the extension that should replace the matching extension.
        /// Ex: .aac with extension .m4a would be key=.aac, value=.m4a.
        /// </summary>
        /// <value>
        /// The map of file extensions which are normalized to a specified format.
        /// </value>
        /// <remarks>
        /// Currently the extension for the replacement value cannot be a null value.
        /// No check exists to guarantee this, the responsibility is on the code populating this dictionary to ensure this is the case.
        /// </remarks>
        public static readonly Dictionary<string, string> NormalizedExtensions = new Dictionary<string, string>
        {
            { ".mov", ".mp4" },
            { ".f4v", ".m4v" },
            { ".f4a", ".m4a" },
            { ".mod", ".mpg" }
        };
    }
}
