/*
 * Declares WebRTC streaming calls keyed by a delivery's public id: turning a streaming request
 * into a session, and deleting.
 */
namespace Talmevel.Data.Public.Repositories
{
    using Talmevel.Data.Public.Models.WebRtc;
    using System;

    public interface IWebRtcStreamingRepository
    {
        RepositoryItemResult<WebRtcStreamingSession> ProcessRequest(Guid deliveryPublicId, WebRtcStreamingRequest request, RepositoryRequestContext context);

        RepositoryItemResult<object> Delete(Guid deliveryPublicId, RepositoryRequestContext context);
    }
}
