using System.IO;

namespace Talmevel.Shared.HLS
{
    /// <summary>
    /// StreamWriter wrapper that does not close the underlying stream when this disposed
    /// </summary>
    internal class StreamWriterLeaveOpen : StreamWriter
    {
        /// <summary>
        /// Initializes a new instance of the System.IO.StreamWriter class for the specified stream.
        /// </summary>
        public StreamWriterLeaveOpen(Stream stream) : base(stream) { }

        /// <summary>
        /// Passing false skips the base disposal path that closes the wrapped stream, so the caller
        /// keeps ownership of it and must close it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Flush();
            base.Dispose(false);
        }
    }
}
