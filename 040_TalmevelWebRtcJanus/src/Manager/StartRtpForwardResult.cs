using Talmevel.WebRtc.Janus.Models;
using RestSharp;
using System.Runtime.ExceptionServices;

namespace Talmevel.WebRtc.Janus.Manager
{
    /// <summary>
    /// The result of <see cref="Talmevel.WebRtc.Janus.JanusManager.StartRtpForwardAsync(ulong, ulong, string, IPAddress, ushort, ushort, CancellationToken)"/>
    /// operations.
    /// </summary>
    public class StartRtpForwardResult
    {
        /// <summary>
        /// The stream IDs are nullable so that a failed result can leave them unset; the
        /// constructor does not tie them to Success.
        /// </summary>
        public bool Success { get; private set; }
        public string ErrorMessage { get; private set; }

        /// <summary>The ID of the audio track that has been set up on the Janus server.</summary>
        /// <remarks>If <see cref="Success"/> is set to <code>true</code>, this is non-null.</remarks>
        public long? AudioStreamId { get; private set; }

        /// <summary>The ID of the video track that has been set up on the Janus server.</summary>
        /// <remarks>If <see cref="Success"/> is set to <code>true</code>, this is non-null.</remarks>
        public long? VideoStreamId { get; private set; }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="Talmevel.WebRtc.Janus.Manager.StartRtpForwardResult"/> class.
        /// </summary>
        public StartRtpForwardResult(
            bool success, string errorMessage, long? audioStreamId, long? videoStreamId)
        {
            Success = success;
            ErrorMessage = errorMessage;
            // Both IDs are stored as passed; a caller may set only one of them when just audio or
            // just video was forwarded.
            AudioStreamId = audioStreamId;
            VideoStreamId = videoStreamId;
        }
    }
}
