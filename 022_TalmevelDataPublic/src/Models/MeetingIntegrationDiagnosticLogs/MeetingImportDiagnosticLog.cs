using System;

namespace Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs
{
    /// <summary>
    /// Base class for import diagnostic logs
    /// </summary>
    public class MeetingImportDiagnosticLog
    {
        /// <summary>
        /// The meeting import diagnostic log enumeration value.. serves as the discriminator for 
        /// json serialization. FYI changing these enumeration values requires a schema update/update
        /// of the schema version
        /// </summary>
        public virtual MeetingImportDiagnosticLogType LogType { get; set; }
        
        /// <summary>
        /// The time the diagnostic log was recorded
        /// </summary>
        public DateTime Timestamp { get; set; }
        /// <summary>
        /// The external provider recording identifier, used as a primary identifier for a meeting import session group
        /// </summary>
        public string RecordingIdentifier { get; set; }
    }
}
