/*
 * Checks the caption parsers against small inline documents. Write puts each document in a fresh
 * temp file with LF line endings. Parse runs the compound parser on it and fails the test with the
 * parser's exception text if it refuses. Show flattens the captions into "sequence@seconds:text"
 * entries joined by "|", so a single comparison checks numbering, timing and text together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Talmevel.Transcription.Parsing;
using Xunit;

namespace Talmevel.Tests.TranscriptionParsing
{
    public class CaptionParsingTests
    {
        private static string Write(string text)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cap");
            File.WriteAllText(path, text.Replace("\r\n", "\n"));
            return path;
        }

        private static List<Caption> Parse(string text, out string language)
        {
            Assert.True(CompoundCaptionParser.Default.TryParseCaptions(Write(text), out var captions, out language, out var ex), ex?.ToString());
            return captions;
        }

        private static string Show(List<Caption> captions) =>
            string.Join("|", captions.Select(c => FormattableString.Invariant($"{c.SequenceNumber}@{c.Time}:{c.Data}")));

        [Fact]
        public void Default_ParsesSrtWebVttDfxpAndVsxml_AndRefusesMalformed()
        {
            // The SRT counts its cues from 1, but the expected sequence numbers start at 0. Times
            // come out in seconds, so 00:01:02,000 becomes 62. The italic tag is removed and the
            // two-line cue keeps its newline.
            var srt = Parse("1\n00:00:01,500 --> 00:00:03,000\nHello\nworld\n\n2\n00:01:02,000 --> 00:01:03,000\n<i>Bye</i>\n", out var language);
            Assert.Equal("0@1.5:Hello\nworld|1@62:Bye", Show(srt));
            Assert.Null(language);

            // Covers the short mm:ss.fff timestamp, a voice tag, a cue setting after the end time,
            // and a last cue with no trailing newline.
            var vtt = Parse("WEBVTT\n\n00:01.000 --> 00:02.000\n<v Bob>Hi</v>\n\n00:00:03.500 --> 00:00:04.000 align:start\nThere", out _);
            Assert.Equal("0@1:Hi|1@3.5:There", Show(vtt));

            var dfxp = Parse("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<tt xml:lang=\"fr\" xmlns=\"http://www.w3.org/ns/ttml\"><body><div>"
                + "<p begin=\"1.5s\">Salut<br/>  tout &amp; le monde</p><p begin=\"00:00:03.250\">Fin</p></div></body></tt>", out language);
            Assert.Equal("0@1.5:Salut tout & le monde|1@3.25:Fin", Show(dfxp));
            Assert.Equal("fr", language);

            // The timings map character ranges of the text to times in milliseconds. In the
            // expected result the first two ranges form one caption at 1.5 s, the comma's range
            // appears in neither caption, and the rest starts at 3 s. The last end, 99, lies past
            // the 27-character text.
            var vsxml = Parse("<VSTextContent><VSTextData>Hello there, general Kenobi</VSTextData><timings>"
                + "<timing begin=\"0\" end=\"5\" time=\"1500\"/><timing begin=\"5\" end=\"11\" time=\"2000\"/><timing begin=\"11\" end=\"12\" time=\"2500\"/>"
                + "<timing begin=\"12\" end=\"20\" time=\"3000\"/><timing begin=\"20\" end=\"99\" time=\"3500\"/></timings></VSTextContent>", out _);
            Assert.Equal("0@1.5:Hello there|1@3: general Kenobi", Show(vsxml));

            // A first line that is not a number makes the parser return false with null captions
            // and a FormatException, or a subtype of it, as the error.
            Assert.False(CompoundCaptionParser.Default.TryParseCaptions(Write("one\n00:00:01,000 --> 00:00:02,000\nHi\n"), out var none, out _, out var error));
            Assert.Null(none);
            Assert.IsAssignableFrom<FormatException>(error);
        }

        [Fact]
        public void TextParser_WebVttBlocksAndCueIdsAreSkipped_LateStyleAndLoneHeaderAreRefused()
        {
            // The STYLE block, the two-line NOTE and the cue identifier produce no captions, so
            // the only cue is numbered 0.
            var vtt = Parse("WEBVTT\n\nSTYLE\n::cue { color: red }\n\nNOTE a note\nover two lines\n\ncue-1\n00:00:05.000 --> 00:00:06.000\nOne\n", out _);
            Assert.Equal("0@5:One", Show(vtt));

            foreach (var text in new[] { "WEBVTT\n\n00:01.000 --> 00:02.000\nOne\n\nSTYLE\n::cue {}\n", "WEBVTT\n" })
            {
                // Both a STYLE block after a cue and a header with no cues must be refused with
                // exactly CaptionFormatException.
                Assert.False(TextCaptionParser.Instance.TryParseCaptions(Write(text), out _, out _, out var error));
                Assert.IsType<CaptionFormatException>(error);
            }
        }

        [Fact]
        public void XmlParser_SkipsUnreadableEntries_AndRetriesWithInvalidCharactersStripped()
        {
            var dfxp = Parse("<tt><p>no begin</p><p begin=\"soon\">bad time</p><p begin=\"2s\">Two\u0001</p></tt>", out _);
            // The two entries without a usable begin are skipped, yet the expected number 2 still
            // counts them. The control character, which XML does not allow, leaves a trailing
            // space in the text.
            Assert.Equal("2@2:Two ", Show(dfxp));

            var vsxml = Parse("<VSTextContent><VSTextData>abcdef</VSTextData><timing begin=\"4\" end=\"2\" time=\"100\"/>"
                + "<timing begin=\"0\" end=\"3\" time=\"700\"/></VSTextContent>", out _);
            // The timing whose begin lies after its end is dropped, and here the remaining caption
            // is numbered 0.
            Assert.Equal("0@0.7:abc", Show(vsxml));

            Assert.False(XmlCaptionParser.Instance.TryParseCaptions(Write("<html><p begin=\"1s\">x</p></html>"), out _, out _, out var error));
            Assert.IsType<CaptionFormatException>(error);
        }
    }
}
