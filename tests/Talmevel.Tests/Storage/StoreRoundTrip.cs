/*
 * Holds the round trip that both store test classes share, so the file-system and S3 stores, sync
 * and async, are held to the same results. RunAsync and Run each leave nothing under session, copy
 * or moved, deleting what they put.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Talmevel.Storage;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;
using Xunit;

namespace Talmevel.Tests.Storage
{
    /// <summary>
    /// The put, get, exists, copy, move, enumerate and delete round trip every store kind goes through; localFile holds
    /// "beta", scratch is a local folder to fetch into. Keys are stored lower-cased.
    /// </summary>
    internal static class StoreRoundTrip
    {
        private static Stream Text(string text) => new MemoryStream(Encoding.UTF8.GetBytes(text));

        public static async Task RunAsync(IAsyncContentStore store, string localFile, string scratch)
        {
            var none = CancellationToken.None;
            // The put uses mixed case and the checks use lower case, showing the key was folded.
            await store.PutObjectAsync("Session/A.txt", Text("alpha"), none);
            await store.PutObjectAsync("session/sub/b.txt", localFile, none);
            Assert.True(await store.FileExistsAsync("session/a.txt", none));
            // Putting sub/b.txt is enough for session/sub to count as a folder; no folder is
            // created for it.
            Assert.True(await store.FolderExistsAsync("session/sub", none));
            Assert.False(await store.FileExistsAsync("session/c.txt", none));
            var fetched = Path.Combine(scratch, "fetched", "b.txt");
            await store.GetObjectAsync("session/sub/b.txt", fetched, none);
            Assert.Equal("beta", File.ReadAllText(fetched));

            Assert.True(await store.CopyObjectAsync("session/a.txt", "copy/a.txt", none));
            // The move must leave nothing at its source, unlike the copy before it.
            Assert.True(await store.MoveObjectAsync("copy/a.txt", "moved/a.txt", none));
            Assert.False(await store.FileExistsAsync("copy/a.txt", none));
            using (var reader = new StreamReader(await store.GetObjectAsync("moved/a.txt", none)))
            {
                Assert.Equal("alpha", reader.ReadToEnd());
            }

            // With both flags false only the direct child a.txt comes back. With both true, the
            // nested b.txt and the sub/ folder entry come too, hence the sort.
            Assert.Equal(new[] { "session/a.txt" }, (await store.EnumerateSubFolderAsync("session", false, false, none)).Select(o => o.ObjectKey));
            Assert.Equal(new[] { "session/a.txt", "session/sub/", "session/sub/b.txt" },
                (await store.EnumerateSubFolderAsync("session", true, true, none)).Select(o => o.ObjectKey).OrderBy(k => k));

            Assert.True(await store.DeleteObjectAsync("moved/a.txt", none));
            Assert.False(await store.FileExistsAsync("moved/a.txt", none));
            // At least three objects go: a.txt, the sub/ entry and b.txt. The count allows for
            // more, for any markers a store keeps.
            Assert.True(await store.DeleteFolderAsync("session", none) >= 3);
            Assert.False(await store.FolderExistsAsync("session", none));
        }

        public static void Run(IContentStore store, string localFile)
        {
            store.PutObject("session/a.txt", Text("alpha"));
            store.PutObject("session/sub/b.txt", localFile);
            Assert.True(store.FileExists("session/a.txt"));
            Assert.True(store.FolderExists("session/sub"));
            using (var reader = new StreamReader(store.GetObject("session/sub/b.txt")))
            {
                Assert.Equal("beta", reader.ReadToEnd());
            }

            Assert.True(store.CopyObject("session/a.txt", "copy/a.txt"));
            Assert.True(store.MoveObject("copy/a.txt", "moved/a.txt"));
            Assert.False(store.FileExists("copy/a.txt"));
            // "alpha" is five bytes in UTF-8.
            Assert.Equal(5, store.GetObjectInfo("moved/a.txt").Length);
            // Recursive without folders gives both files but no sub/ entry.
            Assert.Equal(new[] { "session/a.txt", "session/sub/b.txt" }, store.EnumerateSubFolder("session", true, false).Select(o => o.ObjectKey).OrderBy(k => k));
            Assert.Equal(new[] { "session/a.txt" }, store.EnumerateSubFolder("session").Select(o => o.ObjectKey));

            Assert.True(store.DeleteObject("moved/a.txt"));
            // At least the two files go.
            Assert.True(store.DeleteFolder("session") >= 2);
            Assert.False(store.FolderExists("session"));
        }
    }
}
