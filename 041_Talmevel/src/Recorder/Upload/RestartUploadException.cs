using System;

namespace Talmevel.Recorder.Upload
{
    /// <summary>
    /// Exception thrown when a file segment upload fails and requires a restart of the upload process.
    ///
    /// This is a special exception type for failures that can be recovered from on the server side by offloading
    /// a portion of the upload to another server.
    /// </summary>
    public class RestartUploadException : Exception
    {
        /// <summary>
        /// Construct the exception, accepting no additional information.
        /// </summary>
        public RestartUploadException() { }
    }
}
