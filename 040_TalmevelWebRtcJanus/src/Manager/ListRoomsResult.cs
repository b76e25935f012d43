using Talmevel.WebRtc.Janus.Api;
using Talmevel.WebRtc.Janus.Models;
using RestSharp;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace Talmevel.WebRtc.Janus.Manager
{
    /// <summary>
    /// The result of <see cref="Talmevel.WebRtc.Janus.JanusManager.ListRoomsAsync(ulong, CancellationToken)"/>
    /// operations.
    /// </summary>
    public class ListRoomsResult
    {
        /// <summary>
        /// Success and ErrorMessage are stored as given; nothing here enforces that a failed result
        /// carries a message or that a successful one carries a list.
        /// </summary>
        public bool Success { get; private set; }
        public string ErrorMessage { get; private set; }

        /// <summary>The list of <see cref="JanusRoom"/>s on the Janus server.</summary>
        /// <remarks>If <see cref="Success"/> is set to <code>true</code>, this is non-null.</remarks>
        public IList<JanusRoom> List { get; private set; }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="Talmevel.WebRtc.Janus.Manager.ListRoomsResult"/> class.
        /// </summary>
        public ListRoomsResult(bool success, string errorMessage, IList<JanusRoom> list)
        {
            Success = success;
            ErrorMessage = errorMessage;
            // The list reference is kept as passed, so later changes to the caller's list show
            // through this result.
            List = list;
        }
    }
}
