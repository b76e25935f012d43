/*
 * Loads an XML caption file and turns it into captions, each holding a start time in seconds, its
 * text and a sequence number. Loading tries the file as is and, if that throws, loads a copy
 * stripped of invalid XML characters. The format is chosen by content: any VSTextContent element
 * sends the document to the VSXML path, and everything else goes to the DFXP path. A missing
 * required element throws CaptionFormatException, while a bad single node is logged and skipped.
 * TryParseCaptions catches any exception and reports it through its out parameter, returning
 * false.
 */
namespace Talmevel.Transcription.Parsing
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Xml;
    using Talmevel.Log.Application;
    using Talmevel.Shared;

    /// <summary>
    /// Class to parse caption XML files
    /// </summary>
    public class XmlCaptionParser : ICaptionParser
    {
        private const string c_VSXML_VSTextContent = "VSTextContent";
        private const string c_VSXML_VSTextData = "VSTextData";
        private const string c_VSXML_timing = "timing";
        private const string c_VSXML_time = "time";
        private const string c_VSXML_begin = "begin";
        private const string c_VSXML_end = "end";

        private const string c_DFXP_tt = "tt";
        private const string c_DFXP_lang = "xml:lang";
        private const string c_DFXP_p = "p";
        private const string c_DFXP_begin = "begin";

        private static readonly Regex c_DFXP_Timespan_Regex = new Regex(@"[0-9]*.[0-9]*s");

        /// <summary>
        /// The constructor is internal, so outside callers use the shared Instance.
        /// </summary>
        internal XmlCaptionParser()
        {
        }

        /// <summary>
        /// Gets the caption parser instance
        /// </summary>
        public static ICaptionParser Instance { get; } = new XmlCaptionParser();

        /// <summary>
        /// Parses DFXP or VSXML caption file into captions
        /// </summary>
        /// <param name="filename">Path to file</param>
        /// <param name="captions">Parsed captions</param>
        /// <param name="language">Language of captions</param>
        /// <param name="exception">Represents the error that occurred during the operation, if any</param>
        /// <returns>
        /// True if the file was parsed successfully, false otherwise
        /// </returns>
        public bool TryParseCaptions(string filename, out System.Collections.Generic.List<Caption> captions, out string language, out Exception exception)
        {
            exception = null;

            try
            {
                // A second load failure inside LoadXmlDoc propagates to the catch below rather
                // than being swallowed.
                var xmlDoc = this.LoadXmlDoc(filename);

                this.ParseXmlDoc(xmlDoc, out captions, out language);
                return true;
            }
            catch (Exception e)
            {
                // Outputs are reset so a failed parse never returns partially built captions.
                captions = null;
                language = null;
                exception = e;
                return false;
            }
        }

        private XmlDocument LoadXmlDoc(string filename)
        {
            var doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // during Load.
            doc.XmlResolver = null;

            var loaded = false;
            try
            {
                // Any exception from this first attempt is discarded; only the retry below can
                // surface an error.
                doc.Load(filename);
                loaded = true;
            }
            catch
            {
                // If .Load fails, it could be because of invalid characters
            }

            if (!loaded)
            {
                using (var filestream = File.OpenRead(filename))
                using (var stripped = new MemoryStream())
                {
                    // The cleaned content is written into the memory stream, which is then rewound
                    // so Load reads it from the start.
                    TalmevelSerializer.StripInvalidXmlCharacters(filestream, stripped);
                    stripped.Seek(0, SeekOrigin.Begin);
                    doc.Load(stripped);
                }
            }

            return doc;
        }

        /// <summary>
        /// Chooses DFXP or VSXML parser based on doc contents
        /// </summary>
        /// <param name="xmlDoc">Document</param>
        /// <param name="captions">Parsed captions</param>
        /// <param name="language">Language of captions</param>
        private void ParseXmlDoc(XmlDocument xmlDoc, out List<Caption> captions, out string language)
        {
            // The tag is searched anywhere in the document, not only at the root.
            if (xmlDoc.GetElementsByTagName(c_VSXML_VSTextContent).Count > 0)
            {
                this.ParseVSXML(xmlDoc, out captions, out language);
            }
            else
            {
                this.ParseDFXP(xmlDoc, out captions, out language);
            }
        }

        private void ParseVSXML(XmlDocument xmlDoc, out List<Caption> captions, out string language)
        {
            captions = new List<Caption>();
            language = null;

            XmlNodeList data = xmlDoc.GetElementsByTagName(c_VSXML_VSTextData);

            if (data.Count == 0)
            {
                throw new CaptionFormatException("Could not find the VSTextContent tag in the VSXML file.");
            }

            // Only the first VSTextData element supplies the text that timing offsets index into.
            string text = data[0].InnerText;

            XmlNodeList timings = xmlDoc.GetElementsByTagName(c_VSXML_timing);

            if (timings.Count == 0)
            {
                throw new CaptionFormatException("Could not find the timing tag in the VSXML file.");
            }

            var currentCaption = new Caption { SequenceNumber = 0 };

            foreach (XmlNode node in timings)
            {
                try
                {
                    // The begin and end attributes are character offsets into that text, clamped
                    // to its bounds. For a text of length 10 with begin 4 and end 20, end becomes
                    // 10 and the substring is 6 characters. If end ends up below start, Substring
                    // throws and the node is logged and skipped.
                    int start = Math.Max(0, Convert.ToInt32(node.Attributes[c_VSXML_begin].Value));
                    int end = Math.Min(text.Length, Convert.ToInt32(node.Attributes[c_VSXML_end].Value));
                    string nodetext = text.Substring(start, end - start);

                    // Only care abt the time for the first part of the sentence
                    if (currentCaption.Time <= 0)
                    {
                        double time = 0;
                        // The time attribute is in milliseconds, so 2500 becomes 2.5 seconds.
                        // Because this runs only while Time is at most 0, a node with time 0
                        // leaves the caption open for the next node's time.
                        time = Convert.ToDouble(node.Attributes[c_VSXML_time].Value, CultureInfo.InvariantCulture);

                        currentCaption.Time = time / 1000;
                    }

                    // A node whose text contains a comma ends the current sentence and is not
                    // appended to it. Each new caption takes the current count as its sequence
                    // number, giving 0, 1, 2 and so on.
                    if (nodetext.Contains(","))
                    {
                        // Finished 1 sentence
                        captions.Add(currentCaption);

                        // Start new sentence
                        currentCaption = new Caption { SequenceNumber = captions.Count };
                    }
                    else
                    {
                        currentCaption.Data += nodetext;
                    }
                }
                catch (Exception e)
                {
                    ApplicationLogger.Log(EventDefinition.TranscriptionService_ImportVSXML_Exception, e);
                }
            }

            // A trailing caption is kept only if it gathered some text.
            if (currentCaption.Time >= 0 && !string.IsNullOrEmpty(currentCaption.Data))
            {
                captions.Add(currentCaption);
            }
        }

        private void ParseDFXP(XmlDocument xmlDoc, out List<Caption> captions, out string language)
        {
            captions = new List<Caption>();
            language = null;

            XmlNodeList root = xmlDoc.GetElementsByTagName(c_DFXP_tt);

            if (root.Count > 0)
            {
                // Language comes from xml:lang on the first tt element and stays null when that
                // attribute is absent.
                XmlAttribute lang = root[0].Attributes[c_DFXP_lang];
                language = lang != null ? lang.Value : null;
            }
            else
            {
                throw new CaptionFormatException("Cannot find the root tt node that is required in all dfxp files.");
            }

            XmlNodeList paragraphs = xmlDoc.GetElementsByTagName(c_DFXP_p);

            // The loop index is the sequence number, so a paragraph skipped after an error leaves
            // a gap in the numbering.
            for (int i = 0; i < paragraphs.Count; i++)
            {
                try
                {
                    XmlNode paragraphNode = paragraphs[i];
                    string begin = paragraphNode.Attributes[c_DFXP_begin].Value;

                    TimeSpan time;

                    if (c_DFXP_Timespan_Regex.IsMatch(begin))
                    {
                        begin = begin.TrimEnd('s');
                        float expectedTime = float.Parse(begin, CultureInfo.InvariantCulture);

                        // For "12.345s" the trimmed value parses to 12.345, giving 12 seconds and
                        // a fractional part that truncates to 345 milliseconds.
                        time = new TimeSpan(0, 0, 0, (int)expectedTime, (int)((expectedTime - (int)expectedTime) * 1000));
                    }
                    else
                    {
                        // Values in clock form such as "00:01:02.500" are parsed with the current
                        // culture.
                        time = TimeSpan.Parse(begin);
                    }

                    // InnerXml keeps inline markup. Each break element and the whitespace around
                    // it collapse to a single space, so "one <br/> two" becomes "one two".
                    var data = Regex.Replace(paragraphNode.InnerXml, @"\s*<br[^>]+>\s*", " ");

                    // InnerXml re-escapes text, for example as &amp;, so decoding restores the
                    // literal characters.
                    data = HttpUtility.HtmlDecode(data);

                    var current = new Caption
                    {
                        Time = time.TotalSeconds,
                        Data = data,
                        SequenceNumber = i
                    };
                    captions.Add(current);
                }
                catch (Exception e)
                {
                    ApplicationLogger.Log(EventDefinition.TranscriptionService_ImportDFXP_Exception, e);
                }
            }
        }
    }
}
