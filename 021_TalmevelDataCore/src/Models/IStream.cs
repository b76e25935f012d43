using Talmevel.Shared;
using System;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Where a stream's files live and which session owns it.
    /// </summary>
    public interface IStream
    {
        /// <summary>
        /// Edit file for video if available.
        /// </summary>
        string EditFilename { get; }

        /// <summary>
        /// Edit file media type for video if available.
        /// </summary>
        MediaFileType? EditMediaFileType { get; }

        /// <summary>
        /// If possible also has the owning session's id
        /// </summary>
        Guid SessionId { get; }

        /// <summary>
        /// If possible also has the owning session file's id
        /// </summary>
        Guid SessionFileId { get; }

        /// <summary>
        /// The directory of this stream
        /// </summary>
        string VirtualDirectory { get; }
    }
}
