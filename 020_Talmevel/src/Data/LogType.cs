namespace Talmevel.Data
{
    /// <summary>
    /// The different types of logs we process (this is separate from the enum in the server package, because we want to not have to run server code just to check what type of log a file is)
    /// These should generally not be treated as a range - i.e. <= checks are generally unsafe
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// Each value names a separate source format, so comparing ordinal order has no meaning
        /// here.
        /// </summary>
        IISLog               = 0,
        AkamaiLog            = 1,
        WMSLog               = 2,
        CloudFrontRTMPLog    = 3,
        CloudFrontHTTPLog    = 4,
    }
}
