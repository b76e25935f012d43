using System;

namespace Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs
{
    /// <summary>
    /// Serializable tracking field when dealing with validating customer meeting import session group
    /// override settings.
    /// </summary>
    public class TrackingField
    {
        /// <summary>
        /// The tracking field name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// THe tracking field value
        /// </summary>
        public string Value { get; set; }
    }
}
