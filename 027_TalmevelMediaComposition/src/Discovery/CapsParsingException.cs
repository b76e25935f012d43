/*
 * Exception for caps-parsing failures whose message always ends with the caps text, shown as
 * "?[null]" when null. Two of the constructors can put a leading sentence and two spaces in front,
 * and the third names the failing field in quotes.
 */
using Talmevel.Common.Utilities;
using System;

namespace Talmevel.Media.Composition.Discovery
{
    public class CapsParsingException : Exception
    {
        #region Constructors

        public CapsParsingException(
            string unparsed,
            Exception innerException = null)
            : base("Failed to parse caps:  " + (unparsed ?? "?[null]"), innerException)
        {
        }

        public CapsParsingException(
            string unparsed,
            string sentence,
            Exception innerException = null)
            : base(
                sentence + (sentence == null ? null : "  ") + "Failed to parse caps:  "
                + (unparsed ?? "?[null]"), innerException)
        {
        }

        public CapsParsingException(
            string unparsed,
            string sentence,
            string fieldName,
            Exception innerException = null)
            : base(
                sentence + (sentence == null ? null : "  ") + "Failed to parse "
                + StringUtil.Enquote(fieldName ?? "?[null]")
                + " field of caps:  " + (unparsed ?? "?[null]"),
                innerException)
        {
        }

        #endregion

    }
}
