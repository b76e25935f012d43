using System;

namespace Talmevel.Recorder.Upload
{
    /// <summary>
    /// Exception thrown when an upload is not authorized.
    /// </summary>
    [Serializable]
    public class UnauthorizedToUploadException : Exception
    {
        /// <summary>
        /// Construct the exception with the provided message
        /// </summary>
        public UnauthorizedToUploadException(string message) : base(message) { }

        /// <summary>
        ///     Constructs an instance of this type with a message and the causing exception.
        /// </summary>
        /// <param name="message">The message that describes the error</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public UnauthorizedToUploadException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Constructs an instance of this type
        /// </summary>
        public UnauthorizedToUploadException() { }

    }
}
