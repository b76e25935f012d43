// Transcription area of the product-server stand-in: the endpoint of ServiceTasks2.svc to which the transcription
// service client (038) posts a request's current fields (status, times, provider data). It keeps each request's
// latest fields by its public id; a request without a public id is refused.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public partial class ProductServer
    {
        /// <summary>The latest fields of each transcription request, by public id.</summary>
        public Dictionary<Guid, JObject> TranscriptionRequests { get; } = new Dictionary<Guid, JObject>();

        [Route("POST", @"/Talmevel/Services/ServiceTasks2\.svc/transcription/info")]
        private StandInResponse TranscriptionInfo(StandInRequest request)
        {
            var info = JObject.Parse(request.BodyText);
            if (!Guid.TryParse((string)info["PublicId"], out var publicId) || publicId == Guid.Empty)
            {
                return StandInResponse.WithStatus(400, "The request has no public id.");
            }
            lock (TranscriptionRequests)
            {
                TranscriptionRequests[publicId] = info;
            }
            return StandInResponse.WithStatus(200);
        }
    }
}
