namespace Talmevel.Data.Public.Models.WebRtc
{
    /// <summary>
    /// Requests handled by our WebRtcLiveMonitoringHandler
    /// </summary>
    public enum LiveMonitoringRequest
    {
        /// <summary> Start WebRtc live monitoring </summary>
        StartWebRtc
    }
}
