using System;
using NJsonSchema.Annotations;
using Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// External Provider Recording Import Request model
    /// </summary>
    public class ExternalProviderRecordingImportRequest
    {
        /// <summary>
        /// The unique PublicId of the external connection user via Guid
        /// </summary>
        public Guid ExternalProviderPublicId { get; set; }
        /// <summary>
        /// The meeting import type
        /// </summary>
        public MeetingImportType MeetingImportType { get; set; }
        /// <summary>
        /// The recording Identifier for the specific third-party recording to import into Talmevel.
        /// </summary>
        public string RecordingIdentifier { get; set; }
        /// <summary>
        /// The host email of the specific third-party recording to import into Talmevel.
        /// </summary>
        public string HostEmail { get; set; }
    }
}
