using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Talmevel.Common.Helpers
{
    /// <summary>
    /// Path rules shared by local paths and content-store object keys. Both '/' and '\' count as separators on every
    /// platform, because keys and recorded paths are written on Windows and read on Linux too.
    /// </summary>
    public static class PathHelpers
    {
        private static readonly char[] Separators = { '/', '\\' };

        public static string PathCombine(params string[] paths)
        {
            ChkArg.IsNotNull(paths, nameof(paths));
            return Path.Combine(paths);
        }

        /// <summary>
        /// Combines like PathCombine, but no part after the first may be rooted or step up a folder, so the result
        /// stays under the first part.
        /// </summary>
        public static string SecurePathCombine(params string[] paths)
        {
            ChkArg.IsNotNullOrEmpty(paths, nameof(paths));
            foreach (string part in paths.Skip(1))
            {
                ChkArg.IsNotNull(part, nameof(paths));
                ChkArg.IsFalse(Path.IsPathRooted(part) || part.StartsWith(@"\", StringComparison.Ordinal) || part.Split(Separators).Contains(".."),
                    "Path part '{0}' leaves the folder it is combined with.", part);
            }

            return Path.Combine(paths);
        }

        /// <summary>
        /// Both separators become this platform's separator. A null path stays null.
        /// </summary>
        public static string SanitizePath(this string path)
        {
            return path?.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// The sanitized path with repeated separators folded into one (a leading pair, as in a UNC path, is kept), so
        /// two spellings of one path compare equal.
        /// </summary>
        public static string StandardizePath(this string path)
        {
            string sanitized = SanitizePath(path);
            if (string.IsNullOrEmpty(sanitized))
            {
                return sanitized;
            }

            char separator = Path.DirectorySeparatorChar;
            var result = new StringBuilder(sanitized.Length);
            for (int i = 0; i < sanitized.Length; i++)
            {
                if (sanitized[i] != separator || i < 2 || sanitized[i - 1] != separator)
                {
                    result.Append(sanitized[i]);
                }
            }

            return result.ToString();
        }

        public static string ForceWin32Path(string path)
        {
            return path?.Replace('/', '\\');
        }

        /// <summary>
        /// The rest of fullPath after the prepend folder (compared without regard to case or separator style), without
        /// leading separators. Throws when fullPath does not begin with prepend.
        /// </summary>
        public static string StripPathPrepend(string prepend, string fullPath)
        {
            ChkArg.IsNotNull(prepend, nameof(prepend));
            ChkArg.IsNotNull(fullPath, nameof(fullPath));
            string standardPrepend = StandardizePath(prepend);
            string standardFullPath = StandardizePath(fullPath);
            ChkArg.IsTrue(standardFullPath.StartsWith(standardPrepend, StringComparison.InvariantCultureIgnoreCase),
                "{0} does not begin with {1}.", fullPath, prepend);
            return standardFullPath.Substring(standardPrepend.Length).TrimStart(Separators);
        }

        /// <summary>
        /// The path of target relative to the folder basePath, with this platform's separator.
        /// </summary>
        public static string RelativePath(string target, string basePath)
        {
            string[] targetParts = Path.GetFullPath(SanitizePath(target)).Split(Separators, StringSplitOptions.RemoveEmptyEntries);
            string[] baseParts = Path.GetFullPath(SanitizePath(basePath)).Split(Separators, StringSplitOptions.RemoveEmptyEntries);
            StringComparison comparison = Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

            int common = 0;
            while (common < targetParts.Length && common < baseParts.Length && string.Equals(targetParts[common], baseParts[common], comparison))
            {
                common++;
            }

            var parts = Enumerable.Repeat("..", baseParts.Length - common).Concat(targetParts.Skip(common));
            return string.Join(Path.DirectorySeparatorChar.ToString(), parts);
        }

        /// <summary>
        /// Deletes a file, or a folder with everything under it, read-only entries included. A missing path is not an
        /// error.
        /// </summary>
        public static void DeletePath(string path)
        {
            ChkArg.IsNotNullOrEmpty(path, nameof(path));
            if (File.Exists(path))
            {
                File.SetAttributes(path, FileAttributes.Normal);
                File.Delete(path);
            }
            else if (Directory.Exists(path))
            {
                var folder = new DirectoryInfo(path);
                foreach (FileSystemInfo entry in folder.EnumerateFileSystemInfos("*", SearchOption.AllDirectories))
                {
                    entry.Attributes = entry is DirectoryInfo ? FileAttributes.Directory : FileAttributes.Normal;
                }

                folder.Delete(true);
            }
        }
    }
}
