using System;
using System.Runtime.Serialization;

using Talmevel.Shared;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data for OCR Tasks.
    /// </summary>
    [DataContract]
    public class OcrTaskCreationData : SessionTaskCreationData
    {
        /// <summary>
        /// Parameterless ctor.  Provided only to allow checked-in golden run for Labs tests
        /// </summary>
        [Obsolete("Do not use, this only exists for Talmevel.Labs test purposes", true)]
        public OcrTaskCreationData(bool taskTypeRemappingSupported)
            : base(0, 0, taskTypeRemappingSupported)
        {
        }

        /// <summary>
        /// Constructor for OcrTaskCreationData.
        /// </summary>
        /// <param name="sessionId">Associated session (DB ID).</param>
        /// <param name="affiliationId">Associated university (DB ID).</param>
        /// <param name="taskTypeRemappingSupported">Whether task type remapping is supported.</param>
        public OcrTaskCreationData(int sessionId, int affiliationId, bool taskTypeRemappingSupported)
            : base(sessionId, affiliationId, taskTypeRemappingSupported)
        {
        }

        /// <summary>
        /// Gets or sets the Stream ID.
        /// </summary>
        [DataMember]
        public Guid StreamId { get; set; }

        /// <summary>
        /// Gets or sets the language to use for OCR generation.
        /// </summary>
        [DataMember]
        public ContentLanguage Language { get; set; }

        /// <summary>
        /// Gets or sets the behavior of Smart OCR ToCs.
        /// </summary>
        [DataMember]
        public SmartOcrTocBehavior TocBehavior { get; set; }

        /// <summary>
        /// Gets or sets the Public ID of the associated ToC, or null if there isn't one.
        /// </summary>
        [DataMember]
        public Guid? TocEventTargetId { get; set; }

        /// <summary>
        /// Gets or sets the Public ID of the candidate ToC to use for smart OCR timing, or null if there isn't one.
        /// </summary>
        [DataMember]
        public Guid? CandidateTocEventTargetId { get; set; }

        /// <summary>
        /// Gets or sets the duration of the stream being processed, or null if not available.
        /// </summary>
        [DataMember]
        public double? StreamDuration { get; set; }

        /// <summary>
        /// Gets or sets whether to use OCR Smart Timing logic.
        /// </summary>
        [DataMember]
        public bool UseOcrSmartTiming { get; set; }
    }
}
