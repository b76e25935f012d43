using Talmevel.WebRtc.Janus.Api;
using Talmevel.WebRtc.Janus.Models;
using RestSharp;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace Talmevel.WebRtc.Janus.Manager
{
    /// <summary>
    /// The result of <see cref="Talmevel.WebRtc.Janus.JanusManager.ListParticipantsAsync(ulong,ulong, CancellationToken)"/>
    /// operations.
    /// </summary>
    public class ListParticipantsResult
    {
        /// <summary>
        /// The constructor checks nothing: a successful result with a null list, or a failed one
        /// with a list, can both be built here.
        /// </summary>
        public bool Success { get; private set; }
        public string ErrorMessage { get; private set; }

        /// <summary>The list of <see cref="JanusParticipant"/>s on the Janus server.</summary>
        /// <remarks>If <see cref="Success"/> is set to <code>true</code>, this is non-null.</remarks>
        public IList<JanusParticipant> List { get; private set; }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="Talmevel.WebRtc.Janus.Manager.ListParticipantsResult"/> class.
        /// </summary>
        public ListParticipantsResult(bool success, string errorMessage, IList<JanusParticipant> list)
        {
            Success = success;
            ErrorMessage = errorMessage;
            // The caller's list is stored by reference, not copied, so callers sharing it see the
            // same contents.
            List = list;
        }
    }
}
