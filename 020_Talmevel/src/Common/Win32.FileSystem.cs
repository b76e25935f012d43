using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Talmevel.Common.Helpers;

namespace Talmevel.Common
{
    /// <summary>
    /// The file-system facade the parts call. It works through System.IO, so it runs on Windows and under Mono on Linux
    /// alike; names are split on both '/' and '\'.
    /// </summary>
    public static partial class Win32
    {
        private static readonly char[] Separators = { '/', '\\' };

        /// <summary>
        /// A file or folder found by GetFileSystemEntries, with its find data.
        /// </summary>
        public class NativeFileSystemInfo
        {
            public NativeFileSystemInfo(string path, API.WIN32_FIND_DATA win32NativeData)
            {
                Path = path;
                Win32NativeData = win32NativeData;
            }

            public string Path { get; }

            public API.WIN32_FIND_DATA Win32NativeData { get; }
        }

        public static string PathCombine(params string[] paths) => PathHelpers.PathCombine(paths);

        public static string SecurePathCombine(params string[] paths) => PathHelpers.SecurePathCombine(paths);

        public static string StripPathPrepend(string prepend, string fullPath) => PathHelpers.StripPathPrepend(prepend, fullPath);

        public static bool FileExists(string path) => File.Exists(PathHelpers.SanitizePath(path));

        public static bool DirectoryExists(string path) => Directory.Exists(PathHelpers.SanitizePath(path));

        public static void CreateDirectory(string path) => Directory.CreateDirectory(PathHelpers.SanitizePath(path));

        public static void DeletePath(string path) => PathHelpers.DeletePath(PathHelpers.SanitizePath(path));

        public static string GetFileName(string path)
        {
            return path?.Substring(path.LastIndexOfAny(Separators) + 1);
        }

        /// <summary>
        /// The part before the last separator (the root separator itself for a name just under it); empty when there is
        /// none.
        /// </summary>
        public static string GetDirectoryName(string path)
        {
            int index = path?.LastIndexOfAny(Separators) ?? -1;
            return index < 0 ? (path == null ? null : string.Empty) : path.Substring(0, Math.Max(index, 1));
        }

        /// <summary>
        /// The extension with its dot, e.g. ".mp4"; empty when there is none.
        /// </summary>
        public static string GetFileExtension(string path) => Path.GetExtension(GetFileName(path));

        public static string GetFileNameWithoutExtension(string path) => Path.GetFileNameWithoutExtension(GetFileName(path));

        public static FileStream FileOpen(string path, FileMode mode)
        {
            return new FileStream(PathHelpers.SanitizePath(path), mode);
        }

        public static FileStream FileOpen(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return new FileStream(PathHelpers.SanitizePath(path), mode, access, share);
        }

        /// <summary>
        /// The option bits of the attributes (write-through, random access, sequential scan, delete on close,
        /// overlapped) are applied; the plain attribute bits are what a new file gets anyway. A mode that may create the
        /// file creates its folder too (the content stores rely on a put making the nested folders).
        /// </summary>
        public static FileStream FileOpen(string path, FileMode mode, FileAccess access, FileShare share, API.EFileAttributes attributes)
        {
            FileOptions options = FileOptions.None;
            if (attributes.HasFlag(API.EFileAttributes.Write_Through)) options |= FileOptions.WriteThrough;
            if (attributes.HasFlag(API.EFileAttributes.RandomAccess)) options |= FileOptions.RandomAccess;
            if (attributes.HasFlag(API.EFileAttributes.SequentialScan)) options |= FileOptions.SequentialScan;
            if (attributes.HasFlag(API.EFileAttributes.DeleteOnClose)) options |= FileOptions.DeleteOnClose;
            if (attributes.HasFlag(API.EFileAttributes.Overlapped)) options |= FileOptions.Asynchronous;
            if (mode != FileMode.Open && mode != FileMode.Truncate) CreateParent(PathHelpers.SanitizePath(path));
            return new FileStream(PathHelpers.SanitizePath(path), mode, access, share, 4096, options);
        }

        /// <summary>
        /// Moves a file or folder, making the target's folder. With overwrite an existing target is deleted first;
        /// without it an existing target makes the move throw.
        /// </summary>
        public static void MovePath(string source, string target, bool overwrite)
        {
            source = PathHelpers.SanitizePath(source);
            target = PathHelpers.SanitizePath(target);
            PrepareTarget(target, overwrite);
            CreateParent(target);
            if (Directory.Exists(source))
            {
                Directory.Move(source, target);
            }
            else
            {
                File.Move(source, target);
            }
        }

        /// <summary>
        /// Copies a file, or a folder with everything under it. Without overwrite an existing target file makes the
        /// copy throw.
        /// </summary>
        public static void CopyPath(string source, string target, bool overwrite)
        {
            source = PathHelpers.SanitizePath(source);
            target = PathHelpers.SanitizePath(target);
            if (!Directory.Exists(source))
            {
                CreateParent(target);
                File.Copy(source, target, overwrite);
                return;
            }

            foreach (string folder in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(Path.Combine(target, PathHelpers.StripPathPrepend(source, folder)));
            }

            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                File.Copy(file, Path.Combine(target, PathHelpers.StripPathPrepend(source, file)), overwrite);
            }
        }

        /// <summary>
        /// Makes target a hard link to the source file. An existing target is replaced only with overwrite (Move sets it
        /// aside instead of deleting it). When no link can be made, Copy and Move copy the file; Error and Unlink throw.
        /// </summary>
        public static void HardLinkPath(string source, string target, HardLinkFailureBehavior failureBehavior, bool overwrite)
        {
            source = PathHelpers.SanitizePath(source);
            target = PathHelpers.SanitizePath(target);
            if (failureBehavior == HardLinkFailureBehavior.Move && overwrite && File.Exists(target))
            {
                File.Move(target, target + "." + Guid.NewGuid().ToString("N") + ".old");
            }

            PrepareTarget(target, overwrite);
            CreateParent(target);

            string error = API.CreateHardLinkOnThisPlatform(source, target);
            if (error == null)
            {
                return;
            }

            if (failureBehavior == HardLinkFailureBehavior.Error || failureBehavior == HardLinkFailureBehavior.Unlink)
            {
                throw new IOException($"Could not link {target} to {source}: {error}");
            }

            File.Copy(source, target, overwrite);
        }

        /// <summary>
        /// For a file, the file itself; for a folder, the entries under it whose names match the pattern ('*' and '?',
        /// compared as comparison says). An entry is listed when it has one of includeAttributes and none of
        /// excludeAttributes (a plain file counts as Normal, a folder has Directory).
        /// </summary>
        public static IEnumerable<NativeFileSystemInfo> GetFileSystemEntries(string path, string searchPattern, SearchOption searchOption,
            StringComparison comparison, FileAttributes includeAttributes, FileAttributes excludeAttributes)
        {
            path = PathHelpers.SanitizePath(path);
            IEnumerable<FileSystemInfo> entries;
            if (File.Exists(path))
            {
                entries = new[] { new FileInfo(path) };
            }
            else if (Directory.Exists(path))
            {
                Regex pattern = WildcardPattern(searchPattern, comparison);
                entries = new DirectoryInfo(path).EnumerateFileSystemInfos("*", searchOption).Where(entry => pattern.IsMatch(entry.Name));
            }
            else
            {
                entries = Enumerable.Empty<FileSystemInfo>();
            }

            foreach (FileSystemInfo entry in entries)
            {
                FileAttributes attributes = entry.Attributes;
                bool isFolder = (attributes & FileAttributes.Directory) != 0;
                if (!isFolder && (attributes & ~(FileAttributes.Normal)) == 0)
                {
                    attributes = FileAttributes.Normal;
                }

                if ((attributes & includeAttributes) != 0 && (attributes & excludeAttributes) == 0)
                {
                    yield return new NativeFileSystemInfo(entry.FullName, API.WIN32_FIND_DATA.From(entry, attributes));
                }
            }
        }

        public static IEnumerable<string> GetFiles(string path, string searchPattern, SearchOption searchOption, StringComparison comparison)
        {
            Regex pattern = WildcardPattern(searchPattern, comparison);
            return Directory.EnumerateFiles(PathHelpers.SanitizePath(path), "*", searchOption).Where(file => pattern.IsMatch(Path.GetFileName(file)));
        }

        public static IEnumerable<string> GetDirectories(string path, string searchPattern, SearchOption searchOption, StringComparison comparison)
        {
            Regex pattern = WildcardPattern(searchPattern, comparison);
            return Directory.EnumerateDirectories(PathHelpers.SanitizePath(path), "*", searchOption).Where(folder => pattern.IsMatch(Path.GetFileName(folder)));
        }

        /// <summary>
        /// Bytes free to this user on the drive that holds path.
        /// </summary>
        public static long FreeSpace(string path)
        {
            string fullPath = Path.GetFullPath(PathHelpers.SanitizePath(path));
            DriveInfo drive = DriveInfo.GetDrives()
                .Where(d => fullPath.StartsWith(d.Name, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(d => d.Name.Length)
                .First();
            return drive.AvailableFreeSpace;
        }

        /// <summary>
        /// The full path of the first folder on PATH that holds fileName, or null.
        /// </summary>
        public static string FindFileInEnvironmentPaths(string fileName)
        {
            string paths = Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
            return paths.Split(Path.PathSeparator)
                .Where(folder => !string.IsNullOrWhiteSpace(folder))
                .Select(folder => Path.Combine(folder.Trim().Trim('"'), fileName))
                .FirstOrDefault(File.Exists);
        }

        /// <summary>
        /// Sets the user agent that the embedded browser (urlmon) sends for this process.
        /// </summary>
        public static bool SetUserAgentString(string userAgent, out string errorMessage)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                errorMessage = "The embedded browser's user agent can only be set on Windows.";
                return false;
            }

            int result = UrlmonImports.UrlMkSetSessionOption(UrlmonImports.URLMON_OPTION_USERAGENT, userAgent, userAgent.Length, 0);
            errorMessage = API.HResult.Succeeded(result) ? null : new Win32Exception(result).Message;
            return errorMessage == null;
        }

        /// <summary>
        /// Ends the process that owns the window.
        /// </summary>
        public static void KillByHWND(IntPtr hwnd)
        {
            API.GetWindowThreadProcessId(hwnd, out uint processId);
            if (processId != 0)
            {
                Process.GetProcessById((int)processId).Kill();
            }
        }

        private static Regex WildcardPattern(string searchPattern, StringComparison comparison)
        {
            string pattern = "^" + Regex.Escape(string.IsNullOrEmpty(searchPattern) ? "*" : searchPattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            bool ignoreCase = comparison == StringComparison.OrdinalIgnoreCase || comparison == StringComparison.InvariantCultureIgnoreCase
                || comparison == StringComparison.CurrentCultureIgnoreCase;
            return new Regex(pattern, ignoreCase ? RegexOptions.IgnoreCase | RegexOptions.CultureInvariant : RegexOptions.None);
        }

        private static void PrepareTarget(string target, bool overwrite)
        {
            if (overwrite && (File.Exists(target) || Directory.Exists(target)))
            {
                PathHelpers.DeletePath(target);
            }
        }

        private static void CreateParent(string target)
        {
            string parent = Path.GetDirectoryName(Path.GetFullPath(target));
            if (!string.IsNullOrEmpty(parent))
            {
                Directory.CreateDirectory(parent);
            }
        }
    }
}
