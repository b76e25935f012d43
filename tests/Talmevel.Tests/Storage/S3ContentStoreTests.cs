/*
 * Drives the S3 content stores, S3 client creation and the meeting log client against the moto
 * server the tests' comments refer to. Each store test makes its own bucket through Bucket, so
 * tests share nothing in S3. Local files go to a scratch folder that the constructor creates and
 * Dispose deletes. The tests cover the shared round trip, deletes that must respect key prefixes,
 * multipart copies and combines, presigned URLs, cold-storage restores, and where a client takes
 * its credentials and region from. The moto collection keeps these tests from running in parallel
 * with each other, since the client test changes process-wide SDK and instance-metadata settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Amazon.Runtime;
using Amazon.S3;
using Talmevel.Cloud.Common;
using Talmevel.Storage;
using Talmevel.Storage.Clients;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.ContentStore.Common.ColdStorage;
using Talmevel.Storage.S3;
using Xunit;
using ComputeEnvironment = Talmevel.Cloud.Common.ComputeEnvironment;

namespace Talmevel.Tests.Storage
{
    [Collection("moto")]
    public class S3ContentStoreTests : IDisposable
    {
        private readonly string scratch = Path.Combine(Path.GetTempPath(), "s3-" + Guid.NewGuid().ToString("N"));
        private readonly CancellationToken none = CancellationToken.None;

        public S3ContentStoreTests()
        {
            Directory.CreateDirectory(scratch);
        }

        public void Dispose() => Directory.Delete(scratch, true);

        /// <summary>A new bucket and the arguments of a site whose stores are folders in it.</summary>
        private static ContentStoreArguments Bucket()
        {
            // A new GUID on each call makes the bucket unique, so no test sees another test's
            // objects.
            var bucket = "b" + Guid.NewGuid().ToString("N");
            // The five store folders all sit in the one bucket, in the order archive, data,
            // downloads, logs, web.
            var arguments = new ContentStoreArguments(9, bucket + "/archive", bucket + "/video", bucket + "/downloads", bucket + "/logs", bucket + "/sessions",
                PreferredContentStoreType.S3, region: "us-east-1");
            using (var client = S3ClientHelpers.Instance.CreateS3Client(arguments))
            {
                // The bucket must exist before any store uses it, and Wait blocks because this
                // helper is synchronous.
                client.PutBucketAsync(bucket).Wait();
            }
            return arguments;
        }

        private string Write(string name, string text) => Write(name, Encoding.UTF8.GetBytes(text));

        private string Write(string name, byte[] bytes)
        {
            var path = Path.Combine(scratch, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        /// <summary>
        /// Each call returns a new stream positioned at the start, ready to be put.
        /// </summary>
        private static Stream Text(string text) => new MemoryStream(Encoding.UTF8.GetBytes(text));

        [Fact]
        public async Task AsyncStore_PutsGetsCopiesMovesEnumeratesAndDeletes()
        {
            using (var store = AsyncContentStoreFactory.Instance.GetDataContentStore(Bucket()))
            {
                await StoreRoundTrip.RunAsync(store, Write("b.txt", "beta"), scratch);
            }
        }

        [Fact]
        public void SyncStore_PutsGetsCopiesMovesEnumeratesAndDeletes()
        {
            using (var store = ContentStoreFactory.Instance.GetDataContentStore(Bucket()))
            {
                StoreRoundTrip.Run(store, Write("b.txt", "beta"));
            }
        }

        [Fact]
        public async Task DeletingAFolderOrEveryVersionOfAnObject_RemovesFolderMarkers_AndSparesKeysThatOnlyShareThePrefix()
        {
            var arguments = Bucket();
            using (var store = ContentStoreFactory.Instance.GetDataContentStore(arguments))
            {
                // clip.mp4.log has clip.mp4 as a prefix, so a delete that matched by prefix would
                // remove it too.
                store.PutObject("clip.mp4", Text("video"));
                store.PutObject("clip.mp4.log", Text("log"));
                // The second argument asks for every version of the object to go.
                Assert.True(store.DeleteObject("clip.mp4", true));
                Assert.True(store.FileExists("clip.mp4.log"));

                // CreateFolder leaves a folder marker for session/sub, and the folder delete must
                // remove it before FolderExists can turn false.
                Assert.True(store.CreateFolder("session/sub"));
                store.PutObject("session/a.txt", Text("alpha"));
                // sessions/ also begins with "session", so this checks that the folder delete
                // stops at the slash.
                store.PutObject("sessions/b.txt", Text("beta"));
                store.DeleteFolder("session", true);
                Assert.False(store.FolderExists("session"));
                Assert.True(store.FileExists("sessions/b.txt"));
            }
            // The cast reaches the overloads that take the extra boolean, used here as in the sync
            // half.
            using (var store = (AsyncContentStoreBase)AsyncContentStoreFactory.Instance.GetDataContentStore(arguments))
            {
                await store.PutObjectAsync("talk.mp4", Text("video"), none);
                await store.PutObjectAsync("talk.mp4.log", Text("log"), none);
                Assert.True(await store.DeleteObjectAsync("talk.mp4", true, none));
                Assert.True(await store.FileExistsAsync("talk.mp4.log", none));

                Assert.True(await store.CreateFolderAsync("talk/sub", none));
                await store.PutObjectAsync("talk/a.txt", Text("alpha"), none);
                await store.DeleteFolderAsync("talk", true, none);
                Assert.False(await store.FolderExistsAsync("talk", none));
            }
        }

        [Fact]
        public async Task LargeObjectsAreCopiedInParts_ObjectsCombine_AndAPresignedUrlReadsWithAPlainGet()
        {
            // Above the 40 MB at which a copy goes in parts (32 MB each).
            var big = new byte[41 * 1024 * 1024];
            // A fixed seed gives the same bytes on every run.
            new Random(5).NextBytes(big);
            using (var store = AsyncContentStoreFactory.Instance.GetDataContentStore(Bucket()))
            {
                await store.PutObjectAsync("big.bin", Write("big.bin", big), none);
                await store.PutObjectAsync("tail.txt", Text("tail"), none);

                // Fetching the copy must give back every byte, which checks that the parts were
                // joined in order.
                Assert.True(await store.CopyObjectAsync("big.bin", "copy/big.bin", none));
                var copy = Path.Combine(scratch, "copy.bin");
                await store.GetObjectAsync("copy/big.bin", copy, none);
                Assert.Equal(big, File.ReadAllBytes(copy));

                // S3 gives a multipart object an ETag ending in a dash and the part count, so -2
                // shows the combined object went up in two parts.
                Assert.EndsWith("-2\"", await store.CombineObjectsAsync(new[] { "big.bin", "tail.txt" }, "combined.bin", none));
                // The combined object is the big one followed by the four bytes of tail.
                Assert.Equal(big.Length + 4, (await store.GetObjectInfoAsync("combined.bin", none)).Length);

                // The one-minute expiry leaves enough time for the request made straight after.
                var url = ((IWebAccessibleContentStore)store).GetPresignedUrl("tail.txt", TimeSpan.FromMinutes(1));
                using (var web = new WebClient())
                {
                    // The URL is for https, as S3 serves; moto serves plain http, and the signature does not cover the scheme.
                    Assert.Equal("tail", web.DownloadString(url.Replace("https://", "http://")));
                }
            }
        }

        [Fact]
        public async Task ColdObjectsRestore_AndReportTheirRestoreStatus()
        {
            using (var store = AsyncContentStoreFactory.Instance.GetArchiveContentStore(Bucket()))
            {
                var cold = (IAsyncColdStorageContentStore)store;
                // The Archive class leaves a.mp4 unreadable until restored, while b.mp4, put the
                // normal way, is readable at once.
                await cold.PutObjectToColdStorageAsync("session/a.mp4", Write("a.mp4", "video"), StorageClass.Archive, none);
                await store.PutObjectAsync("session/b.mp4", Text("video"), none);

                var status = await cold.GetObjectRestoreStatusAsync("session/a.mp4", none);
                Assert.Equal(StorageClass.Archive, status.StorageClass);
                Assert.False(status.IsAccessible);
                Assert.True((await cold.GetObjectRestoreStatusAsync("session/b.mp4", none)).IsAccessible);
                // A key that does not exist gives no status at all.
                Assert.Null(await cold.GetObjectRestoreStatusAsync("session/c.mp4", none));

                var restore = await cold.BeginObjectRestoreFromColdStorage("session/a.mp4", ColdStorageRetrievalTier.Expedited, 2, none);
                Assert.Equal(ColdStorageRestoreRequestResult.Success, restore.Result);
                // The estimated time must fall between now and six minutes ahead.
                Assert.InRange(restore.EstimatedRetrievalTime.Value, DateTime.UtcNow, DateTime.UtcNow.AddMinutes(6));

                // moto restores at once.
                Assert.True((await cold.GetObjectRestoreStatusAsync("session/a.mp4", none)).IsAccessible);
                // Asking again once the object is readable reports AlreadyRestored, even with the
                // tier left as Unknown.
                Assert.Equal(ColdStorageRestoreRequestResult.AlreadyRestored,
                    (await cold.BeginObjectRestoreFromColdStorage("session/a.mp4", ColdStorageRetrievalTier.Unknown, 2, none)).Result);
            }
        }

        [Fact]
        public void S3Clients_ComeFromANamedProfile_OrAccessKeys_WithTheRegionFromArgumentsProfileInstanceOrFallback()
        {
            // Writes a shared-credentials file with one profile, named site, that holds a key and
            // a region.
            var profiles = Write("credentials", "[site]\naws_access_key_id = PROFILEKEY\naws_secret_access_key = s\nregion = eu-west-2\n");
            // The current profiles location is kept so the finally block can put it back for later
            // tests.
            var motoProfiles = Amazon.AWSConfigs.AWSProfilesLocation;
            Amazon.AWSConfigs.AWSProfilesLocation = profiles;
            try
            {
                var arguments = new ContentStoreArguments(1, "b/a", "b/d", "b/w", "b/l", "b/s", PreferredContentStoreType.S3, profile: "site");
                using (var client = S3ClientHelpers.Instance.CreateS3Client(arguments))
                {
                    Assert.Equal("PROFILEKEY", AccessKey(client));
                    // With no region in the arguments, the client uses the profile's region.
                    Assert.Equal("eu-west-2", client.Config.RegionEndpoint.SystemName);
                }
                // A region set on the arguments wins over the profile's.
                arguments.Region = "ap-south-1";
                using (var client = S3ClientHelpers.Instance.CreateS3Client(arguments))
                {
                    Assert.Equal("ap-south-1", client.Config.RegionEndpoint.SystemName);
                }

                // A profile that isn't there falls back to the access keys, and the region to the instance's.
                arguments = new ContentStoreArguments(1, "b/a", "b/d", "b/w", "b/l", "b/s", PreferredContentStoreType.S3, "KEY", "secret", profile: "elsewhere");
                // The test metadata supplies the instance region the client falls back to.
                ComputeEnvironment.InstanceMetadata.TestInstanceMetadata = new InstanceMetadata(ComputeEnvironmentType.Aws, "sa-east-1", "i-1", "qa", "worker");
                using (var client = S3ClientHelpers.Instance.CreateS3Client(arguments))
                {
                    Assert.Equal("KEY", AccessKey(client));
                    Assert.Equal("sa-east-1", client.Config.RegionEndpoint.SystemName);
                }
                ComputeEnvironment.InstanceMetadata.TestInstanceMetadata = new InstanceMetadata(ComputeEnvironmentType.Aws, null, "i-1", "qa", "worker");
                using (var client = S3ClientHelpers.Instance.CreateS3Client(arguments))
                {
                    // With no region in the arguments, the profile or the instance, the client
                    // ends up in us-east-1.
                    Assert.Equal("us-east-1", client.Config.RegionEndpoint.SystemName);
                }
            }
            finally
            {
                Amazon.AWSConfigs.AWSProfilesLocation = motoProfiles;
                // Clearing the test metadata keeps its region from leaking into other tests.
                ComputeEnvironment.InstanceMetadata.TestInstanceMetadata = null;
            }
        }

        /// <summary>
        /// Reads the credentials a client was built with from the non-public ExplicitAWSCredentials
        /// property of AmazonServiceClient, so it depends on the SDK's internals.
        /// </summary>
        private static string AccessKey(AmazonS3Client client) =>
            ((AWSCredentials)typeof(AmazonServiceClient).GetProperty("ExplicitAWSCredentials", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client)).GetCredentials().AccessKey;

        /// <summary>
        /// The shape the meeting logs are written and read back as. Its public settable properties
        /// let the JSON round trip fill them.
        /// </summary>
        public class MeetingLog
        {
            public string Meeting { get; set; }
            public int Participants { get; set; }
        }

        [Fact]
        public void MeetingIntegrationLogs_AreWrittenAsJson_AndListedWithTheirFolders()
        {
            var arguments = Bucket();
            // Keys nest as service, account and file, so Zoom ends up with two account folders.
            Assert.True(MeetingIntegrationLogClient.WriteLogToLocation("Zoom/Account1/Meeting-A.json", new MeetingLog { Meeting = "A", Participants = 3 }, arguments));
            Assert.True(MeetingIntegrationLogClient.WriteLogToLocation("Zoom/Account1/Meeting-B.json", new MeetingLog { Meeting = "B", Participants = 5 }, arguments));
            Assert.True(MeetingIntegrationLogClient.WriteLogToLocation("Zoom/Account2/Meeting-C.json", new MeetingLog { Meeting = "C", Participants = 1 }, arguments));
            // With no arguments there is nowhere to write, and the call returns false rather than
            // throwing.
            Assert.False(MeetingIntegrationLogClient.WriteLogToLocation("Zoom/x.json", new MeetingLog(), null));

            Assert.Equal(new[] { "Account1", "Account2" }, MeetingIntegrationLogClient.GetFoldersInDirectory("Zoom", arguments).OrderBy(f => f));
            var logs = MeetingIntegrationLogClient.GetLogsInDirectory<MeetingLog>("Zoom/Account1", arguments);
            // Logs come back keyed by their full object key, each read back as a MeetingLog.
            Assert.Equal(new[] { "Zoom/Account1/Meeting-A.json", "Zoom/Account1/Meeting-B.json" }, logs.Keys.OrderBy(k => k));
            Assert.Equal(5, logs["Zoom/Account1/Meeting-B.json"].Participants);
        }
    }
}
