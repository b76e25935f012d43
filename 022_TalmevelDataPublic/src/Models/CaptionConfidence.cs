/*
 * Caption confidence is kept as a list of spans, each holding a start, an end and a confidence
 * value.
 */
using System.Collections.Generic;

namespace Talmevel.Data.Public.Models
{
    public class CaptionConfidence
    {
        public List<CaptionConfidenceSpan> Spans { get; set; } = new List<CaptionConfidenceSpan>();
    }

    public class CaptionConfidenceSpan
    {
        public int Start { get; set; }
        public int End { get; set; }
        public int Confidence { get; set; }
    }
}
