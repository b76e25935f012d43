/*
 * A wrapper that holds one WebRtcStreamingRequest under the name Request.
 */
namespace Talmevel.Data.Public.Models.WebRtc
{
    public class WebRtcStreamingRequestData
    {
        public WebRtcStreamingRequest Request { get; set; }
    }
}
