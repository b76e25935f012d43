/*
 * Runs the content store factories and the file-system store against a temporary folder. Each test
 * gets its own root under the temp path, which Dispose removes, and Write puts local source files
 * beneath it. The factory test checks which store type and root each kind of arguments yields. The
 * other tests take a data store through the shared round trip, a folder copy with a key remapping,
 * copies between a local path and a store folder, and the lookup of a session's video and audio
 * files.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Talmevel.Storage;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;
using Xunit;

namespace Talmevel.Tests.Storage
{
    public class FileSystemContentStoreTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a new GUID and runs never
        /// share files.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "store-" + Guid.NewGuid().ToString("N"));
        private readonly CancellationToken none = CancellationToken.None;

        // Windows share arguments, as a site configures them: off Windows the factories give the file-system store.
        private ContentStoreArguments Arguments => ContentStoreArguments.CreateFromRootPath(3, root, PreferredContentStoreType.UNC);

        /// <summary>
        /// Creates the parent folders first, so nested paths such as upload/thumbs/1.jpg can be
        /// written. Returns the full path, for use as a put source.
        /// </summary>
        private string Write(string relativePath, string text)
        {
            var path = Path.Combine(root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        public void Dispose()
        {
            if (Directory.Exists(root))
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void Factories_GiveTheFileSystemStoreForPathsWithTheWindowsRootRemapped_AndTheValidatedS3StoreForS3()
        {
            // The arguments run archive, data, downloads, logs, web. Each Windows drive path comes
            // back as /host plus the rest of the path lower-cased, so C:\Talmevel\data becomes
            // /host/talmevel/data.
            var share = new ContentStoreArguments(1, @"c:\talmevel\archive", @"C:\Talmevel\data", "/srv/downloads", "/srv/logs", "/srv/web", PreferredContentStoreType.UNC);
            using (var store = AsyncContentStoreFactory.Instance.GetDataContentStore(share))
            {
                // The sync and async factories each wrap the store in their own validator type.
                Assert.IsType<AsyncContentStoreValidator<FileSystemContentStore>>(store);
                Assert.Equal("/host/talmevel/data", store.ContentStoreRoot);
            }
            using (var store = ContentStoreFactory.Instance.GetArchiveContentStore(share))
            {
                Assert.IsType<ContentStoreValidator<FileSystemContentStore>>(store);
                Assert.Equal("/host/talmevel/archive", store.ContentStoreRoot);
            }
            // With the Path type the logs folder is used as given.
            var path = new ContentStoreArguments(2, "a", "d", "w", "/srv/logs", "x", PreferredContentStoreType.Path);
            using (var store = AsyncContentStoreFactory.Instance.GetSpecifiedContentStore(path, ContentStoreType.Logs))
            {
                Assert.IsType<AsyncContentStoreValidator<FileSystemContentStore>>(store);
                Assert.Equal("/srv/logs", store.ContentStoreRoot);
            }

            // For S3 each path is bucket/folder, and the store root is the folder part with a
            // leading slash. So media/sessions gives /sessions for the web store, and
            // media/downloads gives /downloads.
            var s3 = new ContentStoreArguments(4, "media/archive", "media/video", "media/downloads", "media/logs", "media/sessions", PreferredContentStoreType.S3, region: "us-east-1");
            using (var store = AsyncContentStoreFactory.Instance.GetWebContentStore(s3))
            {
                Assert.IsType<ValidatedAsyncS3ContentStore>(store);
                Assert.Equal("/sessions", store.ContentStoreRoot);
            }
            using (var store = ContentStoreFactory.Instance.GetDownloadsContentStore(s3))
            {
                Assert.IsType<ValidatedS3ContentStore>(store);
                Assert.Equal("/downloads", store.ContentStoreRoot);
            }
        }

        [Fact]
        public async Task AsyncStore_PutsGetsCopiesMovesEnumeratesAndDeletes()
        {
            using (var store = AsyncContentStoreFactory.Instance.GetDataContentStore(Arguments))
            {
                await StoreRoundTrip.RunAsync(store, Write("local/b.txt", "beta"), root);
                // Deleting a key that is not there returns false rather than throwing.
                Assert.False(await store.DeleteObjectAsync("session/gone.txt", none));
            }
        }

        [Fact]
        public async Task FolderCopyWithoutOverwrite_LeavesAnObjectAlreadyAtTheRemappedKey()
        {
            using (var store = AsyncContentStoreFactory.Instance.GetDataContentStore(Arguments))
            {
                await store.PutObjectAsync("source/a.txt", Write("local/a.txt", "alpha"), none);
                await store.PutObjectAsync("target/b.txt", Write("local/b.txt", "kept!"), none);
                // The remapping sends source/a.txt to target/b.txt, which already exists. With
                // overwrite off the copy still reports success, but the fetched file keeps its
                // earlier text.
                Assert.True(await store.CopyFolderToOtherContentStoreAsync("source", "target", store, false, null, null, key => key.Replace("a.txt", "b.txt"), none));
                var fetched = Path.Combine(root, "fetched", "b.txt");
                await store.GetObjectAsync("target/b.txt", fetched, none);
                Assert.Equal("kept!", File.ReadAllText(fetched));
            }
        }

        [Fact]
        public void SyncStore_PutsGetsCopiesMovesEnumeratesAndDeletes()
        {
            using (var store = ContentStoreFactory.Instance.GetDataContentStore(Arguments))
            {
                StoreRoundTrip.Run(store, Write("local/b.txt", "beta"));
            }
        }

        [Fact]
        public async Task FolderCopiesToALocalPathAndBack_AndTheVideoAndAudioFilesOfASessionAreFound()
        {
            using (var store = ContentStoreFactory.Instance.GetDataContentStore(Arguments))
            {
                var upload = Path.Combine(root, "upload");
                Write("upload/primary.v1.800.ismv", "low");
                Write("upload/primary.v1.1200.ismv", "high");
                Write("upload/primary.a.96.m4a", "audio");
                Write("upload/thumbs/1.jpg", "jpg");
                // All four files count, including the one in thumbs. The second copy finds every
                // key already present and copies none.
                Assert.Equal(4, store.CopyLocalPathToFolder("session", upload, overwrite: false));
                Assert.Equal(0, store.CopyLocalPathToFolder("session", upload, overwrite: false));

                var download = Path.Combine(root, "download");
                Assert.Equal(4, store.CopyFolderToLocalPath("session", download));
                Assert.Equal("jpg", File.ReadAllText(Path.Combine(download, "thumbs", "1.jpg")));

                // Of the two video variants the 1200 one is returned, and the sync store gives the
                // path with backslashes.
                Assert.Equal(@"session\primary.v1.1200.ismv", store.FindVideoFile("session/primary", 0));
                Assert.Equal(@"session\primary.a.96.m4a", store.FindAudioFile("session/primary", 0));
                // A session with no matching file throws rather than returning null.
                Assert.Throws<FileNotFoundException>(() => store.FindVideoFile("session/secondary", 0));
            }
            using (var store = AsyncContentStoreFactory.Instance.GetDataContentStore(Arguments))
            {
                // The async store joins the same path with the platform's separator instead.
                Assert.Equal("session/primary.v1.1200.ismv".Replace('/', Path.DirectorySeparatorChar), await store.FindVideoFileAsync("session/primary", 0, none));
            }
        }
    }
}
