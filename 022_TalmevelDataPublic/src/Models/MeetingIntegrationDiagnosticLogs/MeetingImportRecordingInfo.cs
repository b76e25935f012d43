using System;
using System.Collections.Generic;

namespace Talmevel.Data.Public.Models.MeetingIntegrationDiagnosticLogs
{
    /// <summary>
    /// The external provider recording info
    /// </summary>
    public class MeetingImportRecordingInfo
    {
        /// <summary>
        /// List of diagnostic logs serialized in json format
        /// </summary>
        public List<MeetingImportDiagnosticLog> DiagnosticLogs { get; set; }
        /// <summary>
        /// The external provider recording identifier, also the identifier of the meeting import session group
        /// </summary>
        public string RecordingIdentifier { get; set; }
        /// <summary>
        /// The recording name 
        /// </summary>
        public string RecordingName { get; set; }
        /// <summary>
        /// The meeting id 
        /// </summary>
        public string MeetingId { get; set; }
        /// <summary>
        /// recording topic
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// The recording start time
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// The recording duration
        /// </summary>
        public int Duration { get; set; }
        /// <summary>
        /// The latest import context used by meeting import to determine if the recording is eligible for meeting import
        /// </summary>
        public MeetingImportContext CurrentImportContext { get; set; }
        /// <summary>
        /// Dertermines if the recording still exists in the source provider if applicable
        /// </summary>
        public bool RecordingExistsInSource { get; set; }
        /// <summary>
        /// The meeting import session public id
        /// </summary>
        public Guid? CurrentSessionPublicId { get; set; }
        /// <summary>
        /// The meeting import delivery public id
        /// </summary>
        public Guid? CurrentDeliveryPublicId { get; set; }
        /// <summary>
        /// Determines if the meeting import session is deleted in talmevel 
        /// </summary>
        public bool SessionActiveInTalmevel { get; set; }
        /// <summary>
        /// The meeting import type
        /// </summary>
        public MeetingImportType MeetingImportType { get; set; }
        /// <summary>
        /// The recording info type
        /// </summary>
        public MeetingImportRecordingInfoType MeetingImportRecordingInfoType { get; set; }
        /// <summary>
        /// Determines if a recording is new
        /// </summary>
        public bool IsNew { get; set; }
    }
}
