namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary> 
    /// Query string parameters to the remote recorder heartbeat API 
    /// </summary>
    public static class RemoteRecorderHeartbeatIncludes
    {
        /// <summary> Specifies that the device defaults should be present in the response. </summary>
        public const string Defaults = "defaults";

        /// <summary> Specifies that the extended configurations should be present in the response. </summary>
        public const string ExtendedConfigurations = "extendedConfigurations";
    }
}
