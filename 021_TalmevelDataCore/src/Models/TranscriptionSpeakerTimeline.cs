using System;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Marks the point where a speaker begins, measured from the start of the stream.
    /// </summary>
    public class TranscriptionSpeakerTimeline
    {        
        /// <summary>
        /// Name of speaker
        /// </summary>
        public string SpeakerName { get; set; }

        /// <summary>
        /// The time span, relative to the stream length, where this speaker was speaking
        /// </summary>
        public TimeSpan RelativeSpeakerStartTime { get; set; }
    }
}
