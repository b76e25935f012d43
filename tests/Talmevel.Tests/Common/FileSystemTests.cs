/*
 * Exercises the Win32 file-system facade and PathHelpers inside a fresh temporary folder for each
 * test instance. The field initialiser creates a uniquely named directory under the temp path.
 * Each test builds its tree inside that directory, and Dispose removes the whole tree through
 * PathHelpers.DeletePath. Because xUnit creates and disposes a new instance for every fact, runs
 * do not see each other's files. The first test walks one file through create, copy, move,
 * hard-link, list and delete; the second checks the path combination and prefix stripping rules.
 */
using System;
using System.IO;
using System.Linq;
using Talmevel.Common;
using Talmevel.Common.Helpers;
using Xunit;

namespace Talmevel.Tests.Common
{
    public class FileSystemTests : IDisposable
    {
        /// <summary>
        /// Runs once per test instance, so each fact gets its own GUID-named folder rather than
        /// sharing one.
        /// </summary>
        private readonly string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => PathHelpers.DeletePath(root);

        [Fact]
        public void Win32Facade_CreatesCopiesMovesListsLinksAndDeletes()
        {
            string folder = Win32.PathCombine(root, "session", "stream");
            Win32.CreateDirectory(folder);
            string file = Win32.PathCombine(folder, "a.MP4");
            // The using block closes the handle before the copy, move and link steps that follow
            // need the file.
            using (FileStream stream = Win32.FileOpen(file, FileMode.Create, FileAccess.Write, FileShare.None, Win32.API.EFileAttributes.Archive))
            {
                stream.Write(new byte[10], 0, 10);
            }

            // A recorded Windows path resolves on this platform too.
            Assert.True(Win32.FileExists(root + @"\session\stream\a.MP4"));
            Assert.Equal("a.MP4", Win32.GetFileName(@"c:\rec\session\a.MP4"));
            Assert.Equal(".MP4", Win32.GetFileExtension(file));

            // Copies the whole session tree, so copy/stream/a.MP4 exists for the move on the next
            // line.
            Win32.CopyPath(Win32.PathCombine(root, "session"), Win32.PathCombine(root, "copy"), false);
            Win32.MovePath(Win32.PathCombine(root, "copy", "stream", "a.MP4"), Win32.PathCombine(root, "copy", "b.mp4"), false);
            // The link at the root shares content with the original file, which is why it still
            // exists after the session folder is deleted below.
            Win32.HardLinkPath(file, Win32.PathCombine(root, "linked.mp4"), Win32.HardLinkFailureBehavior.Unlink, true);

            // The pattern is matched case-insensitively, so "*.mp4" also finds a.MP4, and
            // directories are excluded. Three entries are expected: the original, the moved copy
            // and the link.
            var entries = Win32.GetFileSystemEntries(root, "*.mp4", SearchOption.AllDirectories, StringComparison.InvariantCultureIgnoreCase,
                FileAttributes.Archive | FileAttributes.Normal | FileAttributes.Temporary, FileAttributes.Directory).ToList();
            Assert.Equal(new[] { "a.MP4", "b.mp4", "linked.mp4" }, entries.Select(e => Win32.GetFileName(e.Path)).OrderBy(n => n, StringComparer.OrdinalIgnoreCase));
            // Every entry, the hard link included, must report the ten bytes written above.
            Assert.All(entries, e => Assert.Equal(10, e.Win32NativeData.FileSize));

            // A file path lists the file itself, with its find data.
            var single = Win32.GetFileSystemEntries(file, "*", SearchOption.TopDirectoryOnly, StringComparison.InvariantCultureIgnoreCase,
                FileAttributes.Archive | FileAttributes.Normal, FileAttributes.Directory).Single();
            Assert.Equal(File.GetLastWriteTimeUtc(file), single.Win32NativeData.ftLastWriteTime.DateTimeUtc);

            // Deleting the session tree must still succeed with a read-only file inside it.
            File.SetAttributes(file, FileAttributes.ReadOnly);
            Win32.DeletePath(Win32.PathCombine(root, "session"));
            Assert.False(Win32.DirectoryExists(Win32.PathCombine(root, "session")));
            Assert.True(Win32.FileExists(Win32.PathCombine(root, "linked.mp4")));
        }

        [Fact]
        public void PathHelpers_KeepCombinedPathsUnderTheirRoot_AndStripPrefixesWhateverTheSeparators()
        {
            Assert.Equal(Path.Combine("session", "file.json"), PathHelpers.SecurePathCombine("session", "file.json"));
            // A parent-relative path and a rooted path both escape the root, and both are
            // rejected.
            Assert.Throws<ChkArgException>(() => PathHelpers.SecurePathCombine(root, @"..\other"));
            Assert.Throws<ChkArgException>(() => PathHelpers.SecurePathCombine(root, "/etc/passwd"));

            // The prefix matches regardless of case and separator style, and the doubled separator
            // in the remainder collapses to one.
            Assert.Equal(Path.Combine("stream", "a.mp4"), PathHelpers.StripPathPrepend(@"Session\", "session/stream//a.mp4"));
            Assert.Throws<ChkArgException>(() => PathHelpers.StripPathPrepend("other", "session/a.mp4"));

            // The result is relative to the hls folder, so reaching subs needs the leading "..".
            Assert.Equal(Path.Combine("..", "subs", "en.m3u8"), PathHelpers.RelativePath(Path.Combine(root, "subs", "en.m3u8"), Path.Combine(root, "hls")));
        }
    }
}
