namespace Talmevel.Transcription.Parsing
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Caption parser implementation to delegate to other parsers
    /// </summary>
    public class CompoundCaptionParser : ICaptionParser
    {
        /// <summary>
        /// Tried in array order; the first parser to succeed wins.
        /// </summary>
        private readonly ICaptionParser[] parsers;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompoundCaptionParser" /> class
        /// </summary>
        /// <param name="parsers">Parsers to use, in the given order</param>
        public CompoundCaptionParser(params ICaptionParser[] parsers)
        {
            this.parsers = parsers;
        }

        /// <summary>
        /// Gets the default parser instance
        /// </summary>
        public static ICaptionParser Default { get; } = new CompoundCaptionParser(XmlCaptionParser.Instance, TextCaptionParser.Instance);

        /// <summary>
        /// Parses captions from given file
        /// </summary>
        /// <param name="filename">Path to file to parse</param>
        /// <param name="captions">Parsed captions</param>
        /// <param name="language">Language of parsed captions</param>
        /// <param name="exception">Represents the error that occurred during parsing, if any</param>
        /// <returns>
        /// True if the file was parsed successfully, false otherwise
        /// </returns>
        public bool TryParseCaptions(string filename, out List<Caption> captions, out string language, out Exception exception)
        {
            captions = null;
            language = null;
            exception = null;

            // Holds the last parser's result; a parser that throws leaves it false so the loop
            // moves on to the next one.
            var success = false;
            foreach (var parser in this.parsers)
            {
                try
                {
                    // Parsers run in constructor order, so in Default the XML reader gets the
                    // first try and the text reader only sees files that did not parse as XML.
                    success = parser.TryParseCaptions(filename, out captions, out language, out exception);
                }
                catch (Exception e)
                {
                    // Clear whatever a throwing parser left behind so a later failure never
                    // reports stale captions or language.
                    captions = null;
                    language = null;
                    exception = e;
                }

                if (success)
                {
                    break;
                }
            }

            if (!success)
            {
                // Keeps the error from the last parser tried; the generic message is used only
                // when that parser failed without giving one, or when the parser list is empty.
                exception = exception ?? new CaptionFormatException("Unrecognized caption file format");
            }

            return success;
        }
    }
}
