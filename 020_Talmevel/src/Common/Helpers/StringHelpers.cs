using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Talmevel.Common.Helpers
{
    public static class StringHelpers
    {
        private static readonly Regex HtmlTag = new Regex("<[^>]*>", RegexOptions.Compiled);
        private static readonly Regex NonWordChars = new Regex(@"[^\w\s]", RegexOptions.Compiled);

        /// <summary>
        /// Trims the text and drops control characters; with removeHtmlTags also anything between angle brackets. A
        /// maxLength cuts the result to that many characters.
        /// </summary>
        public static string CleanString(string text, bool removeHtmlTags, int? maxLength = null)
        {
            if (text == null)
            {
                return null;
            }

            if (removeHtmlTags)
            {
                text = HtmlTag.Replace(text, string.Empty);
            }

            text = new string(text.Where(c => !char.IsControl(c) || c == '\n' || c == '\r' || c == '\t').ToArray()).Trim();
            return maxLength.HasValue && text.Length > maxLength.Value ? text.Substring(0, maxLength.Value) : text;
        }

        /// <summary>
        /// The comma-separated items, each trimmed, empty ones dropped. A null or empty text gives no items.
        /// </summary>
        public static string[] CommaSplit(string text)
        {
            return (text ?? string.Empty).Split(',').Select(item => item.Trim()).Where(item => item.Length > 0).ToArray();
        }

        /// <summary>
        /// Decodes base64 into UTF-8 text.
        /// </summary>
        public static string FromBase64String(string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }

        /// <summary>
        /// The query part of a URL, after '?' and before any '#'; empty when there is none.
        /// </summary>
        public static string GetQueryString(string url)
        {
            int start = url?.IndexOf('?') ?? -1;
            if (start < 0)
            {
                return string.Empty;
            }

            string query = url.Substring(start + 1);
            int hash = query.IndexOf('#');
            return hash < 0 ? query : query.Substring(0, hash);
        }

        /// <summary>
        /// A Guid that is always the same for the same text (its MD5 hash).
        /// </summary>
        public static Guid GetGuidFromString(this string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        /// <summary>
        /// The number of single-character edits that turn one text into the other; difference is that number as a
        /// fraction of the longer text (0 for two empty texts).
        /// </summary>
        public static int LevenshteinDistance(string left, string right, bool ignoreCase, out double difference)
        {
            left = left ?? string.Empty;
            right = right ?? string.Empty;
            if (ignoreCase)
            {
                left = left.ToLowerInvariant();
                right = right.ToLowerInvariant();
            }

            int[] previous = Enumerable.Range(0, right.Length + 1).ToArray();
            int[] current = new int[right.Length + 1];
            for (int i = 1; i <= left.Length; i++)
            {
                current[0] = i;
                for (int j = 1; j <= right.Length; j++)
                {
                    int substitution = previous[j - 1] + (left[i - 1] == right[j - 1] ? 0 : 1);
                    current[j] = Math.Min(substitution, Math.Min(previous[j], current[j - 1]) + 1);
                }

                int[] swap = previous;
                previous = current;
                current = swap;
            }

            int distance = previous[right.Length];
            int longest = Math.Max(left.Length, right.Length);
            difference = longest == 0 ? 0.0 : (double)distance / longest;
            return distance;
        }

        /// <summary>
        /// Drops punctuation and every word shorter than minimumLength, leaving the remaining words joined by single
        /// spaces.
        /// </summary>
        public static string RemoveNonWordCharsAndShortStrings(this string text, int minimumLength)
        {
            if (text == null)
            {
                return null;
            }

            var words = NonWordChars.Replace(text, " ")
                .Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                .Where(word => word.Length >= minimumLength);
            return string.Join(" ", words);
        }

        /// <summary>
        /// The text without the first occurrence of substring.
        /// </summary>
        public static string RemoveSubstring(this string text, string substring)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(substring))
            {
                return text;
            }

            int index = text.IndexOf(substring, StringComparison.Ordinal);
            return index < 0 ? text : text.Remove(index, substring.Length);
        }

        /// <summary>
        /// Reverses SecurityElement.Escape: the five XML entities become their characters again.
        /// </summary>
        public static string SecurityElementUnescape(string text)
        {
            return text?.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
        }

        /// <summary>
        /// The text after the first occurrence of character; the whole text when it does not occur.
        /// </summary>
        public static string SubstringAfterCharacter(this string text, char character)
        {
            int index = text.IndexOf(character);
            return index < 0 ? text : text.Substring(index + 1);
        }

        /// <summary>
        /// The format filled with the items, read the same in every culture.
        /// </summary>
        public static string ToFormat(this string format, params object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
        }

        public static string ToCultureInvariantString(this IFormattable value)
        {
            return value.ToString(null, CultureInfo.InvariantCulture);
        }

        public static string ToCultureInvariantString(this bool value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The text with every occurrence of each listed string replaced by asterisks.
        /// </summary>
        public static string WipeBlacklistStrings(string text, IEnumerable<string> blacklistStrings)
        {
            if (text == null || blacklistStrings == null)
            {
                return text;
            }

            foreach (string secret in blacklistStrings.Where(s => !string.IsNullOrEmpty(s)))
            {
                text = text.Replace(secret, "****");
            }

            return text;
        }
    }
}
