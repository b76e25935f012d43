using System;

namespace Talmevel.Recorder.Upload
{
    /// <summary>
    /// Exception thrown when the Stop Upload workflow is followed for a partially uploaded recording.
    /// </summary>
    public class StopUploadException : Exception
    {
        /// <summary>
        /// The cause of the Stop Upload action
        /// </summary>
        public StopUploadReason Reason { get; }

        /// <summary>
        /// Construct StopUploadException with reason and message.
        /// </summary>
        /// <param name="reason">The reason why the Stop Upload action was initiated.</param>
        public StopUploadException(StopUploadReason reason, string message) : base(message)
        {
            Reason = reason;
        }

        /// <summary>
        /// Construct StopUploadException without a message
        /// </summary>
        public StopUploadException()
        {
            // Callers that only catch the exception get Unknown, so code that branches on Reason
            // must treat Unknown as the default rather than a real cause.
            Reason = StopUploadReason.Unknown;
        }

        /// <summary>
        /// Construct StopUploadException with a message
        /// </summary>
        /// <param name="message">The message to pass on to the user.</param>
        public StopUploadException(string message) : base(message)
        {
            // The message goes to the user, but no reason is known here, so Reason stays Unknown.
            Reason = StopUploadReason.Unknown;
        }


        /// <summary>
        /// Construct StopUploadException with a message, and the Exception that cause this
        /// </summary>
        /// <param name="message">The message to pass on to the user.</param>
        /// <param name="innerException">The exception that caused this exception.</param>
        public StopUploadException(string message, Exception innerException) : base(message, innerException)
        {
            // Wrapping an inner exception still leaves Reason as Unknown; callers that need a
            // specific cause must use the reason constructor.
            Reason = StopUploadReason.Unknown;
        }
    }
}
