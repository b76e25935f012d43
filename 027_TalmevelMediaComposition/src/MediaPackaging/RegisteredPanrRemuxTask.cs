using System.Threading.Tasks;

using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.Media.Composition.MediaPackaging
{
    /// <summary>
    /// Represents a Task that's remuxing a single source PANR file.
    /// </summary>
    public class RegisteredPanrRemuxTask
    {
        /// <summary>
        /// The shared task for the source; every caller asking for that file awaits this same
        /// instance.
        /// </summary>
        public Task<MediaFile> RemuxTask { get; protected set; }
        
        public MediaFile SourceFile { get; protected set; }

        /// <summary>
        /// Sets the SourceFile property and it's associated Task.
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <param name="remuxTask"></param>
        public RegisteredPanrRemuxTask(MediaFile sourceFile, Task<MediaFile> remuxTask)
        {
            this.SourceFile = sourceFile;

            this.RemuxTask = remuxTask;
        }
    }
}
