/*
 * IEncoder converts an input into canonical outputs and writes an audio histogram for a media
 * file, reporting progress through a node builder and taking a cancellation token. LogLevel orders
 * message levels from Fatal at 0 to Memdump at 9.
 */
using System.Collections.Generic;
using System.Threading;
using Talmevel.Media.Common.Data.Composition.V1;
using Talmevel.Media.Common.Encoding;
using Talmevel.Media.Error;
using Talmevel.Numerics.Int2;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.Media
{
    public interface IEncoder
    {
        /// <summary>
        /// Returns the paths of the canonical outputs it wrote, one per output config.
        /// </summary>
        IEnumerable<string> ConvertToCanonical(
                                  MediaInputConfig mediaInput,
                                  IEnumerable<IMediaOutputConfig> mediaOutputConfigs,
                                  IProgressNodeBuilder progressBuilder,
                                  CancellationToken token);
        

        /// <summary>
        /// The token defaults to default(CancellationToken), which is never cancelled.
        /// </summary>
        void CreateAudioHistogram(
            MediaFile sourceFile,
            string outputHistFile,
            IProgressNodeBuilder progressBuilder,
            CancellationToken token = default);
    }
}

namespace Talmevel.Media.Logging
{
    /// <summary>
    /// No member has the value 8, so the values do not form a contiguous range.
    /// </summary>
    public enum LogLevel
    {
        Fatal = 0,
        Error = 1,
        Warning = 2,
        Fix = 3,
        Info = 4,
        Debug = 5,
        Log = 6,
        Trace = 7,
        Memdump = 9
    }
}
