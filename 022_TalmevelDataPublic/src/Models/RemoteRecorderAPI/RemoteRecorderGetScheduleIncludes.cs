namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary> 
    /// Query string parameters to the GetSchedule remote recorder API 
    /// </summary>
    public static class RemoteRecorderGetScheduleIncludes
    {
        /// <summary> Specifies that the InternalSessionId should be present in the response. </summary>
        public const string InternalSessionId = "internalSessionId";
    }
}
