/*
 * Status change for one transcription request, with provider job id, new status, optional error
 * type and free-text info.
 */
using System;

namespace Talmevel.Data.Core.Models
{
    public class TranscriptionRequestStatusUpdate
    {
        public Guid TranscriptionRequestId { get; set; }

        public string ProviderJobId { get; set; }

        public TranscriptionStatus TranscriptionRequestStatus { get; set; }

        public TranscriptionErrorType? ErrorType { get; set; }

        public string StatusInfo { get; set; }
    }
}
