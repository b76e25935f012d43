namespace Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs
{
    /// <summary>
    /// Diagnostic log for the event recording not eligible for import, FYI adding new properties may require a schema update/update schema version
    /// </summary>
    public class MeetingImportDiagnosticLogRecordingNotEligibleForImport : MeetingImportDiagnosticLog
    {
        /// <summary>
        /// Fixed by type, so the log type cannot drift from the class; the setter on the base is
        /// bypassed for reads through this subclass.
        /// </summary>
        public override MeetingImportDiagnosticLogType LogType => MeetingImportDiagnosticLogType.RecordingNotEligibleForImport;
        /// <summary>
        /// The import context generated during the execution of the import API
        /// </summary>
        public MeetingImportContext ImportContext { get; set; }
    }
}
