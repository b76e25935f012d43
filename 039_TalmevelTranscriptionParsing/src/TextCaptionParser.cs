namespace Talmevel.Transcription.Parsing
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Class to parse captions from file
    /// </summary>
    public class TextCaptionParser : ICaptionParser
    {
        private const string WebVTT_FileStart = "WEBVTT";
        private const string WebVTT_Comment = "NOTE";
        private const string WebVTT_Style = "STYLE";
        private const string WebVTT_Region = "REGION";
        private const string WebVTT_Arrow = "-->";

        private static readonly Regex HtmlTagRegex = new Regex("<[^>]*>");
        private static readonly Regex WebVTT_TimeFormat = new Regex(@"^\d\d:\d\d\.\d\d\d$");

        internal TextCaptionParser()
        {
        }

        /// <summary>
        /// Gets the caption parser instance
        /// </summary>
        public static ICaptionParser Instance { get; } = new TextCaptionParser();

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
        public bool TryParseCaptions(string filename, out System.Collections.Generic.List<Caption> captions, out string language, out Exception exception)
        {
            exception = null;

            try
            {
                using (var reader = new StreamReader(filename))
                {
                    this.ParseTextCaptions(reader, out captions, out language);
                    return true;
                }
            }
            catch (Exception e)
            {
                captions = null;
                language = null;
                exception = e;
                return false;
            }
        }

        /// <summary>
        /// Parses captions from given stream
        /// </summary>
        /// <param name="stream">Stream to parse from</param>
        /// <param name="captions">Parsed captions</param>
        /// <param name="language">Language of parsed captions</param>
        /// <param name="exception">Represents the error that occurred during parsing, if any</param>
        /// <returns>
        /// True if the stream was parsed successfully, false otherwise
        /// </returns>
        public bool TryParseCaptions(Stream stream, out System.Collections.Generic.List<Caption> captions, out string language, out Exception exception)
        {
            exception = null;

            try
            {
                using (var reader = new StreamReader(stream))
                {
                    this.ParseTextCaptions(reader, out captions, out language);
                    return true;
                }
            }
            catch (Exception e)
            {
                captions = null;
                language = null;
                exception = e;
                return false;
            }
        }

        private void ParseTextCaptions(StreamReader reader, out System.Collections.Generic.List<Caption> captions, out string language)
        {
            captions = new System.Collections.Generic.List<Caption>();
            language = null;

            // Is this a WebVTT file
            var isWebVTT = false;

            // Have we read caption data lines yet?
            var hasReadCaption = false;

            // Sequence number for an SRT caption
            var seq = -1;

            string lookAheadLine = null;
            string readLine;
            while (!reader.EndOfStream)
            {
                readLine = reader.ReadLine();
                // Only an exact "WEBVTT" line (after trimming) marks WebVTT, and only when it
                // comes before any other non-blank line; otherwise the first non-blank line is
                // kept as an SRT sequence number.
                if (readLine.Trim().Equals(WebVTT_FileStart))
                {
                    isWebVTT = true;
                    break;
                }

                if (!string.IsNullOrWhiteSpace(readLine))
                {
                    lookAheadLine = readLine;
                    break;
                }
            }

            // Reaching the end here means the file holds nothing but the header or one line of
            // content, which is rejected; an empty or all-blank file instead gives an empty list
            // and counts as success.
            if (reader.EndOfStream)
            {
                if (isWebVTT || !string.IsNullOrWhiteSpace(lookAheadLine))
                {
                    throw new CaptionFormatException("File is only one line long");
                }

                return;
            }

            while (!reader.EndOfStream)
            {
                string line;
                // Uses the line already taken off the reader by the header scan before reading any
                // further.
                if (!string.IsNullOrWhiteSpace(lookAheadLine))
                {
                    line = lookAheadLine;
                    lookAheadLine = null;
                }
                else
                {
                    line = reader.ReadLine();
                }

                // keep track of whether we are in an ignorable WebVTT block
                if (isWebVTT)
                {
                    // ignore NOTE blocks
                    if (line.StartsWith(WebVTT_Comment))
                    {
                        // The skip helper returns the blank line that ends the block, or the last
                        // line of the file, so the next checks see that line and not the block's
                        // contents.
                        line = this.SkipUnusedWebVTTBlock(reader);
                    }

                    // ignore STYLE blocks - they must only come before the cues
                    if (line != null && line.StartsWith(WebVTT_Style))
                    {
                        // Once any cue has been read, a STYLE or REGION block makes the whole file
                        // fail.
                        if (hasReadCaption)
                        {
                            throw new CaptionFormatException("STYLE blocks must come before the cues");
                        }

                        line = this.SkipUnusedWebVTTBlock(reader);
                    }

                    // ignore REGION blocks - they must only come before the cues
                    if (line != null && line.StartsWith(WebVTT_Region))
                    {
                        if (hasReadCaption)
                        {
                            throw new CaptionFormatException("REGION blocks must come before the cues");
                        }

                        line = this.SkipUnusedWebVTTBlock(reader);
                    }
                }

                if (!string.IsNullOrWhiteSpace(line))
                {
                    if (!isWebVTT)
                    {
                        // This is the sequence number
                        seq = int.Parse(line, CultureInfo.InvariantCulture) - 1;
                        line = reader.ReadLine();
                    }

                    if (string.IsNullOrWhiteSpace(line))
                    {
                        throw new CaptionFormatException(string.Format("Unexpected empty block after sequence number {0}", seq));
                    }

                    // Lines without "-->" are dropped, so WebVTT cue identifiers and stray text do
                    // not turn into captions.
                    if (line.Contains(WebVTT_Arrow))
                    {
                        hasReadCaption = true;
                        if (isWebVTT)
                        {
                            // WebVTT cue identifiers are not read as numbers; cues are counted
                            // from the initial -1 instead, so the first cue gets 0.
                            seq++;
                        }

                        // this line should be "### --> ###"
                        // where timing information for caption starts at beginning of line and ends at space
                        var timeStr = line.Split(new[] { WebVTT_Arrow }, StringSplitOptions.None)[0].Trim();
                        // A time such as "01:02.500" has no hours, so "00:" is put in front to
                        // give "00:01:02.500".
                        if (WebVTT_TimeFormat.IsMatch(timeStr))
                        {
                            // webvtt times may leave out the hour, so fix up our format
                            timeStr = "00:" + timeStr;
                        }

                        // SRT writes milliseconds after a comma, as in "00:00:01,500"; it becomes
                        // "00:00:01.500" so TimeSpan.Parse reads 1.5 seconds.
                        timeStr = timeStr.Replace(',', '.');
                        var time = TimeSpan.Parse(timeStr, CultureInfo.InvariantCulture);
                        var text = string.Empty;

                        // the next line should contain the caption data, which ends at an empty line
                        line = reader.ReadLine();
                        // Every text line after the first is joined with "\n"; a blank line ends
                        // the cue. The check for end of stream keeps a cue on the last line of the
                        // file from being lost.
                        while (!reader.EndOfStream && !string.IsNullOrWhiteSpace(line))
                        {
                            text += line;
                            line = "\n" + reader.ReadLine();
                        }

                        if (!string.IsNullOrWhiteSpace(line))
                        {
                            text += line;
                        }

                        if (!string.IsNullOrEmpty(text))
                        {
                            // Strips inline markup such as <i> or <v Speaker> from the caption
                            // text.
                            text = HtmlTagRegex.Replace(text, string.Empty);
                        }

                        captions.Add(new Caption
                        {
                            Time = time.TotalSeconds,
                            Data = text,
                            SequenceNumber = seq
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Skip Unused WebVTT block such as Notes and CSS
        /// We expect these to be in blocks separated by line break
        /// </summary>
        /// <param name="reader">The file stream</param>
        /// <returns>The next line to read.</returns>
        private string SkipUnusedWebVTTBlock(StreamReader reader)
        {
            string line = reader.ReadLine();
            // Stops at the first blank line or at end of stream; the line it returns may be blank
            // or null.
            while (!reader.EndOfStream && !string.IsNullOrWhiteSpace(line))
            {
                line = reader.ReadLine();
            }

            return line;
        }
    }
}
