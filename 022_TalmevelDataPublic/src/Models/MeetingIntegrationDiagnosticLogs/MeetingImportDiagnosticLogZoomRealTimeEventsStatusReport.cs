namespace Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs
{
    /// <summary>
    /// Diagnostic log for reporting zoom meeting real time events subscription status event. FYI adding new properties may require a schema update/update schema version
    /// </summary>
    public class MeetingImportDiagnosticLogZoomRealTimeEventsStatusReport : MeetingImportDiagnosticLog
    {
        /// <summary>
        /// Pins the discriminator to the real-time events status value, so readers select this
        /// shape from the log type.
        /// </summary>
        public override MeetingImportDiagnosticLogType LogType => MeetingImportDiagnosticLogType.ZoomRealTimeEventsStatusReport;
        /// <summary>
        /// The status type of the real time events subscription
        /// </summary>
        public ZoomRealTimeEventsStatusReportType Status { get; set; }
    }
}
