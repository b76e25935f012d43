using System;
using System.IO;
using Talmevel.Recorder.Properties;

namespace Talmevel.Tests.Recorder
{
    /// <summary>
    /// A recordings folder of the test's own, which the recorder's settings point at. The setting is process-wide, so
    /// the classes deriving from this stand in one collection ("moto", as one of them needs moto's S3), which runs
    /// them one at a time.
    /// </summary>
    public abstract class RecordingFolderTests : IDisposable
    {
        protected readonly string folder = Path.Combine(Path.GetTempPath(), "recordings-" + Guid.NewGuid().ToString("N"));

        protected RecordingFolderTests()
        {
            Directory.CreateDirectory(folder);
            SystemSettings.Default.RecordingFolder = folder;
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }
    }
}
