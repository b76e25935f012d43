using System;
using Talmevel.Shared;

namespace Talmevel.Data.Public.Filters
{
    /// <summary>
    /// <see cref="ITranscriptionRequestService"/> query filter
    /// </summary>
    public class TranscriptionRequestFilter
    {
        /// <summary>
        /// Session: Target to retrieve captions from (Required)
        /// </summary>
        public Guid PublicSessionId { get; set; }

        /// <summary>
        /// Session delivery: Target to retrieve captions from (Required)
        /// </summary>
        public Guid DeliveryId { get; set; }
    }

    /// <summary>
    /// <see cref="ITranscriptionRequestService"/> delete filter
    /// </summary>
    public class TranscriptionRequestDeleteFilter
    {
        /// <summary>
        /// Session delivery: Target to retrieve captions from (Required) 
        /// </summary>
        public Guid DeliveryId { get; set; }

        /// <summary>
        /// Filter transcription provider instances by language
        /// </summary>
        public ContentLanguage? Language { get; set; }
    }
}
