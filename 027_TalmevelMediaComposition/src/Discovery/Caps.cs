/*
 * Parses GStreamer caps text into a Caps object: a name, an optional parenthesised feature list,
 * and the fields held by the Struct base. FromGstreamerString moves one index through the string,
 * taking the name, then the features if the next token starts with '(', then the fields. Each
 * helper parser returns a (value, index) pair so the next step resumes where the last one stopped.
 * When SeekToStartOfNextToken reports false, the caps parsed so far are returned as they are.
 * Other exceptions raised while parsing are wrapped in a CapsParsingException that carries the
 * input text.
 */
using Talmevel.Common;
using Talmevel.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Media.Composition.Discovery
{
    public class Caps : Struct
    {
        public List<string> Features;

        public Caps()
        {
        }

        public Caps(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The feature lists are compared with StructFieldValue.CheckEqual only after the Struct
        /// base comparison has passed.
        /// </summary>
        public static bool CheckEqual(Caps a, Caps b)
        {
            if (!Struct.CheckEqual(a, b))
            {
                return false;
            }

            return StructFieldValue.CheckEqual(a.Features, b.Features);
        }

        public static Caps FromGstreamerString(string unparsed)
        {
            // Null, empty or whitespace-only input is rejected before any parsing starts.
            ChkArg.IsNotNullOrWhiteSpace(unparsed, "unparsed");

            var result = new Caps();

            try
            {
                int index = 0;

                (result.Name, index) = ParseNameFromGstreamerString(unparsed, index);

                if (!SeekToStartOfNextToken(unparsed, ref index)) { return result; }

                // Features are optional, so the fields can follow the name directly when no '(' is
                // present.
                if (unparsed[index] == '(')
                {
                    (result.Features, index) = ParseFeaturesFromGstreamerString(unparsed, index);

                    if (!SeekToStartOfNextToken(unparsed, ref index)) { return result; }
                }

                (result.Fields, index) = ParseFieldsFromGstreamerString(unparsed, index);
            }
            catch (Exception e) when (!(e is CapsParsingException) && !(e is StructParsingException))
            {
                // Parsing exceptions of both kinds pass through unchanged; anything else, such as
                // an index running past the end, is wrapped here.
                throw new CapsParsingException(unparsed, e);
            }

            return result;
        }

        /// <summary>
        /// Returns the names between the '(' at startIndex and the first ')' after it, together
        /// with the index of that ')'. For example, "a/b(x, y)" with startIndex 3 finds ')' at 8,
        /// takes the substring "x, y" and returns (["x", "y"], 8).
        /// </summary>
        private static ValueTuple<List<string>, int> ParseFeaturesFromGstreamerString(
            string unparsed,
            int startIndex)
        {
            ChkArg.IsNotNull(unparsed, "unparsed");

            // Throws unless at least four characters remain from startIndex, the '(' included.
            if ((startIndex + 3) >= unparsed.Length)
            {
                throw new CapsParsingException(
                    unparsed,
                    $"The start position ({startIndex}) is too close to the end "
                    + "of the string.  There must be at least 3 characters to work with.",
                    null);
            }

            if (unparsed[startIndex] != '(')
            {
                throw new CapsParsingException(
                    unparsed,
                    $"The start position ({startIndex}) must point to a '(' character.",
                    null);
            }

            int endIndex = unparsed.IndexOf(')', startIndex + 1);

            if (endIndex == -1)
            {
                throw new CapsParsingException(
                    unparsed,
                    $"Parenthesis opened at character {startIndex} but not closed.",
                    null);
            }
            // An empty "()" is rejected.
            if ((endIndex - startIndex) == 1)
            {
                throw new CapsParsingException(
                    unparsed,
                    $"Parenthesis at character {startIndex} are empty.",
                    null);
            }

            // Splitting on commas and whitespace with empty entries removed means "x,, y" still
            // yields two names.
            return new ValueTuple<List<string>, int>(
                unparsed
                .Substring(startIndex + 1, endIndex - startIndex - 1)
                .Split(new [] { ',', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim()).ToList(),
                endIndex);
        }
    }
}
