using System.Collections.Generic;

namespace Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs
{
    /// <summary>
    /// Diagnostic log for the external provider recording webhook received event, FYI adding new properties may require a schema update/update schema version
    /// </summary>
    public class MeetingImportDiagnosticLogRecordingWebhookReceived : MeetingImportDiagnosticLog
    {
        /// <summary>
        /// Fixed by type, so a webhook log always reports this discriminator. The recorded host
        /// email and file types come straight from the provider payload and may be null.
        /// </summary>
        public override MeetingImportDiagnosticLogType LogType => MeetingImportDiagnosticLogType.RecordingWebhookReceived;
        /// <summary>
        /// The host email of the recording event returned in the recording webhook
        /// </summary>
        public string HostEmail { get; set; }
        /// <summary>
        /// List of the recording file types returned in the recording webhoon 
        /// </summary>
        public List<string> RecordingFileTypesPresent { get; set; }
    }
}
