namespace Talmevel.Transcription.Parsing
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// General purpose interface for caption parsers.
    /// </summary>
    public interface ICaptionParser
    {
        /// <summary>
        /// Parse captions from the given file, if possible
        /// </summary>
        /// <param name="filename">Path to file to parse</param>
        /// <param name="captions">Parsed captions</param>
        /// <param name="language">Language of parsed captions</param>
        /// <param name="exception">Represents the error that occurred during parsing, if any</param>
        /// <returns>
        /// True if the file was parsed successfully, false otherwise
        /// </returns>
        bool TryParseCaptions(string filename, out List<Caption> captions, out string language, out Exception exception);
    }
}
