/*
 * Describes a transcription request with its provider, turnaround hours, send date, last provider
 * update and media length in seconds.
 */
using System;

namespace Talmevel.Data.Core.Models
{
    public class TranscriptionRequestOverSLA
    {
        public Guid TranscriptionRequestId { get; set; }

        public TranscriptionProviderType TranscriptionProviderType { get; set; }

        public string TranscriptionProviderTypeName { get; set; }

        public int TurnaroundHours { get; set; }

        public DateTime RequestSentDate { get; set; }

        public DateTime LastProviderUpdateDate { get; set; }

        public float LengthSeconds { get; set; }
    }
}
