using System;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Models.WebRtc;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Interface for WebRTC streaming.
    /// </summary>
    public interface IWebRtcStreamingRepository
    {
        /// <summary>
        /// Processes a streaming request
        /// </summary>
        /// <param name="sessionPublicId">Public ID of a session being streamed.</param>
        /// <param name="request">Request data.</param>
        /// <param name="context">Repository request context.</param>
        /// <returns>Response containing bootstrap data needed to establish a WebRTC streaming session.</returns>
        RepositoryItemResult<WebRtcStreamingSession> ProcessRequest(Guid sessionPublicId, WebRtcStreamingRequest request, RepositoryRequestContext context);

        /// <summary>
        /// Ends a WebRTC stream
        /// </summary>
        /// <param name="sessionPublicId">Public ID of a session.</param>
        /// <param name="context">Repository request context.</param>
        /// <returns>Empty result.</returns>
        RepositoryItemResult<object> Delete(Guid sessionPublicId, RepositoryRequestContext context);
    }
}
