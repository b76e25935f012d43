// Stand-in for the AntiXSS library (Microsoft.Security.Application), which no registry serves here. It holds only the
// encoders the code calls and does the encoding itself: characters outside a small safe set are escaped.
using System.Globalization;
using System.Text;

namespace Microsoft.Security.Application
{
    public static class Encoder
    {
        /// <summary>
        /// Encodes text for a JavaScript string literal: letters, digits, space, comma, period and underscore stay as
        /// they are, anything else becomes \xHH or \uHHHH. With emitQuotes the result is wrapped in single quotes.
        /// </summary>
        public static string JavaScriptEncode(string input, bool emitQuotes)
        {
            var builder = new StringBuilder();
            foreach (char c in input ?? string.Empty)
            {
                if (IsAsciiLetterOrDigit(c) || c == ' ' || c == ',' || c == '.' || c == '_')
                {
                    builder.Append(c);
                }
                else if (c < 0x100)
                {
                    builder.Append("\\x").Append(((int)c).ToString("x2", CultureInfo.InvariantCulture));
                }
                else
                {
                    builder.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                }
            }

            return emitQuotes ? "'" + builder + "'" : builder.ToString();
        }

        /// <summary>
        /// Encodes text for a URL: letters, digits, '-', '.', '_' and '~' stay as they are, every other UTF-8 byte
        /// becomes %HH.
        /// </summary>
        public static string UrlEncode(string input)
        {
            var builder = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(input ?? string.Empty))
            {
                char c = (char)b;
                if (IsAsciiLetterOrDigit(c) || c == '-' || c == '.' || c == '_' || c == '~')
                {
                    builder.Append(c);
                }
                else
                {
                    builder.Append('%').Append(b.ToString("X2", CultureInfo.InvariantCulture));
                }
            }

            return builder.ToString();
        }

        private static bool IsAsciiLetterOrDigit(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9');
        }
    }
}
