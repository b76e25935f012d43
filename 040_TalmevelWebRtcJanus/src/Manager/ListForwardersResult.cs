using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace Talmevel.WebRtc.Janus.Manager
{
    /// <summary>
    /// The result of a list forwarders operation.
    /// </summary>
    public class ListForwardersResult
    {
        /// <summary>
        /// The three values are stored as passed, with no check tying Forwarders to Success.
        /// </summary>
        public bool Success { get; private set; }
        public string ErrorMessage { get; private set; }

        /// <summary>A list of forwarders that are registered on the target specified with the
        /// operation that created this.</summary>
        public IList<Models.JanusForwarder> Forwarders { get; private set; }

        /// <summary>Initializes a new instance of the
        /// <see cref="Talmevel.WebRtc.Janus.Manager.ListForwardersResult"/> class.</summary>
        public ListForwardersResult(
            bool success, string errorMessage, IList<Models.JanusForwarder> forwarders)
        {
            Success = success;
            ErrorMessage = errorMessage;
            // The forwarders list is kept by reference, so the caller's later changes to it are
            // visible through this result.
            Forwarders = forwarders;
        }
    }
}
