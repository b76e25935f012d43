using System;
using System.Configuration;
using System.IO;
using System.Threading;
using Amazon.S3;
using Microsoft.Win32;
using StandInServers;
using Talmevel.Recorder.Properties;
using Xunit;

namespace Talmevel.Tests.Workers
{
    /// <summary>
    /// What the upload service's worker tests share: a recording folder of their own, the recorder's machine settings
    /// saved where the workers reload them from each pass (Mono's registry, beside the test binaries; see
    /// test.runsettings) and removed afterwards, and a wait for what a timer pass does.
    /// </summary>
    public abstract class WorkerTests : IDisposable
    {
        protected readonly string RecordingFolder = Path.Combine(Path.GetTempPath(), "workers-" + Guid.NewGuid().ToString("N"));

        protected WorkerTests()
        {
            Directory.CreateDirectory(RecordingFolder);
            SystemSettings.Default.RecordingFolder = RecordingFolder;
        }

        public virtual void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Talmevel\Talmevel Recorder", false);
            SystemSettings.Default.Reload();
            Directory.Delete(RecordingFolder, true);
        }

        /// <summary>
        /// Starts the product-server stand-in with a content store (a bucket on moto) and the upload service's account,
        /// and points the recorder's settings at it (saved by the caller).
        /// </summary>
        protected static ProductServer UploadServer(AmazonS3Client s3)
        {
            var server = new ProductServer().Start<ProductServer>();
            server.ContentStoreUrl = Environment.GetEnvironmentVariable("AWS_ENDPOINT_URL");
            server.ContentStoreBucket = "b" + Guid.NewGuid().ToString("N");
            s3.PutBucketAsync(server.ContentStoreBucket).Wait();
            server.RecorderUsers["uploader"] = "secret";
            Talmevel.Recorder.Properties.Common.Default["UploadServiceLogin"] = "uploader";
            Talmevel.Recorder.Properties.Common.Default["UploadServiceCredential"] = Talmevel.Shared.Helpers.CryptographyHelpers.Encrypt("secret");
            SystemSettings.Default.Server = server.BaseUrl;
            return server;
        }

        protected static byte[] Read(AmazonS3Client s3, ProductServer server, string key)
        {
            using (var response = s3.GetObjectAsync(server.ContentStoreBucket, key).Result)
            using (var memory = new MemoryStream())
            {
                response.ResponseStream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// Sets a worker's timer period (its settings class may be internal); the worker reads it once, when it starts.
        /// </summary>
        protected static void SetInterval(Type worker, string settingsClass, string name, TimeSpan value)
        {
            var settings = (ApplicationSettingsBase)worker.Assembly.GetType(settingsClass).GetProperty("Default").GetValue(null);
            settings[name] = value;
        }

        /// <summary>
        /// Waits until done is true. Tests watch the workers' state files from outside (whether they exist, when they
        /// were written) and read them only once the worker has stopped: under Mono a file being read while the worker
        /// rewrites it is left empty.
        /// </summary>
        protected static void Until(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                Thread.Sleep(100);
            }

            Assert.True(done());
        }

        /// <summary>
        /// Disposes the worker and lets the pass it may be in (which disposing does not wait for) end.
        /// </summary>
        protected static void Stop(IDisposable worker)
        {
            worker.Dispose();
            Thread.Sleep(500);
        }
    }
}
