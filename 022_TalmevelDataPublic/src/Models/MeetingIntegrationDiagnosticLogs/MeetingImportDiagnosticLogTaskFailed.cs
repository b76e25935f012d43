namespace Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs
{
    /// <summary>
    /// Diagnostic log for the recording import task failed event. FYI adding new properties may require a schema update/update schema version
    /// </summary>
    public class MeetingImportDiagnosticLogTaskFailed : MeetingImportDiagnosticLog
    {
        /// <summary>
        /// Pins the discriminator to the task-failed value regardless of any value assigned on the
        /// base.
        /// </summary>
        public override MeetingImportDiagnosticLogType LogType => MeetingImportDiagnosticLogType.ImportTaskFailed;
        /// <summary>
        /// The meeting task failure reason
        /// </summary>
        public MeetingImportFailureReason FailureReason { get; set; }
    }
}
