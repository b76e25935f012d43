using System;

namespace Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs
{
    /// <summary>
    /// Diagnostic log for the recording import success event. FYI adding new properties may require a schema update/update schema version
    /// </summary>
    public class MeetingImportDiagnosticLogTaskSucceeded : MeetingImportDiagnosticLog
    {
        /// <summary>
        /// Pins the discriminator to the succeeded value. SessionId and FolderId are non-nullable
        /// here, while DeliveryId may stay null.
        /// </summary>
        public override MeetingImportDiagnosticLogType LogType => MeetingImportDiagnosticLogType.ImportTaskSucceeded;
        /// <summary>
        /// The session / entity target that was subscribed to the recording import plan
        /// </summary>
        public Guid SessionId { get; set; }
        /// <summary>
        /// The import delivery id set on successful recording imports
        /// </summary>
        public Guid? DeliveryId { get; set; }
        /// <summary>
        /// The import folder id where the recording import was placed
        /// </summary>
        public Guid FolderId { get; set; }
    }
}
