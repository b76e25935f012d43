/*
 * Wraps an ISML server manifest as a SMIL XML document, built either from a built-in baseline or
 * from a supplied XDocument. Title and EstimatedTime read and write head meta entries through the
 * base class's GetMeta and SetMeta.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Talmevel.Iso.Smil
{
    public class IsmlDocument : SmilDocument
    {
        public IsmlDocument() : base(baselineIsml)
        {
        }

        public IsmlDocument(XDocument other)
            : base(other)
        {
        }

        public string Title
        {
            get
            {
                return GetMeta("title");
            }
            set
            {
                SetMeta("title", value);
            }
        }
        public TimeSpan EstimatedTime
        {
            get
            {
                // Parses the meta content as invariant-culture seconds, so the baseline's 3600
                // gives one hour. A non-numeric value makes double.Parse throw.
                return TimeSpan.FromSeconds(double.Parse(GetMeta("estimatedTime"), CultureInfo.InvariantCulture));
            }
            set
            {
                // Truncates toward zero to whole seconds, so 90.7 seconds is stored as "90" and
                // the sub-second part is lost on a round trip.
                SetMeta("estimatedTime", ((int)(value.TotalSeconds)).ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Parsed once for the type. It already holds the title and estimatedTime metas that the
        /// properties above use, with an empty title and an estimatedTime of 3600.
        /// </summary>
        private static readonly XDocument baselineIsml = XDocument.Parse(
@"<?xml version=""1.0"" encoding=""utf-8""?>
              <smil xmlns=""http://www.w3.org/2001/SMIL20/Language"">
                <head>
                  <meta name=""title"" content="""" />
                  <meta name=""module"" content=""liveSmoothStreaming"" />
                  <meta name=""sourceType"" content=""Push"" />
                  <meta name=""publishing"" content=""Fragments;Streams;Archives"" />
                  <meta name=""estimatedTime"" content=""3600"" />
                  <meta name=""lookaheadChunks"" content=""1"" />
                  <meta name=""manifestWindowLength"" content=""0"" />
                  <meta name=""startOnFirstRequest"" content=""True"" />
                  <meta name=""archiveSegmentLength"" content=""0"" />
                  <meta name=""formats"" content="""" />
                  <meta name=""filters"" content="""" />
                </head>
                <body>
                </body>
              </smil>");
    }
}
