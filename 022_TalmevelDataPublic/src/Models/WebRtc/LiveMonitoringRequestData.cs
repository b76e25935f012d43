/*
 * A wrapper that holds one LiveMonitoringRequest under the name Request.
 */
namespace Talmevel.Data.Public.Models.WebRtc
{
    public class LiveMonitoringRequestData
    {
        public LiveMonitoringRequest Request { get; set; }
    }
}
