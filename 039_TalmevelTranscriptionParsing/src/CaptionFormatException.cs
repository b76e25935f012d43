namespace Talmevel.Transcription.Parsing
{
    using System;

    /// <summary>
    /// Exception thrown when there's a caption file formatting problem
    /// </summary>
    public class CaptionFormatException : FormatException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptionFormatException" /> class
        /// </summary>
        /// <param name="message">Exception message</param>
        public CaptionFormatException(string message)
            : base(message)
        {
        }
    }
}
