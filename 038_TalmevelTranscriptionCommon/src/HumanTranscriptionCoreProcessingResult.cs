using Talmevel.Tasks.Common;
using Talmevel.Transcription.Parsing;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Transcription.Common
{
    /// <summary>
    /// Defines processing results for Human Transcription
    /// </summary>
    [Serializable]
    public class HumanTranscriptionCoreProcessingResult : BackendTaskProcessingResult
    {
        /// <summary>
        /// Gets or sets the parsed caption LIst
        /// </summary>
        [DataMember]
        public List<Caption> ParsedCaptions { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HumanTranscriptionCoreProcessingResult"/> class.
        /// </summary>
        /// <param name="captions">The captions.</param>
        public HumanTranscriptionCoreProcessingResult(List<Caption> captions)
        {
            // Stored as given, so a null list stays null and callers must check for it.
            ParsedCaptions = captions;
        }
    }
}
