/*
 * Turns C# values into text for writing into JavaScript source: a bool becomes the literal true or
 * false, numbers are formatted with the invariant culture so the decimal separator is always a
 * dot, strings go through the library's JavaScript encoder, and a nullable Guid becomes a quoted
 * string.
 */
using Microsoft.Security.Application;
using System;
using System.Globalization;

namespace Talmevel.Shared.Helpers
{
    public class JS
    {
        public static string InjectBool(bool value)
        {
            if (!value)
            {
                return "false";
            }

            return "true";
        }

        public static string InjectString(string value)
        {
            return Microsoft.Security.Application.Encoder.JavaScriptEncode(value, true);
        }

        public static string InjectInt(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string InjectDouble(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string InjectGuid(Guid? value)
        {
            // A Guid formats as hex digits and hyphens, which need no escaping inside quotes; a
            // null Guid yields the two-character empty string literal.
            return "\"" + (value.HasValue ? value.ToString() : "") + "\"";
        }
    }
}
