using Talmevel.Common;
using System;

namespace Talmevel.Shared.Utilities
{
    public static class ParseUtil
    {
        /// <summary>
        /// Parses a string to its equivalent boolean value.  Parsing is case-insensitive.  Supports null values.
        /// </summary>
        /// <param name="unparsed">The string to parse. (null ok)</param>
        /// <param name="throwParseException">Throw exception on parse failure</param>
        /// <returns>Returns the parsed bool value.  The the string is null, returns null.</returns>
        /// <exception cref="FormatException">Throws a FormatException if input string does not contain "true" or "false".</exception>
        public static bool? ParseBool(string unparsed, bool throwParseException = true)
        {
            bool? parsed = null;
            // Null or empty input returns null without parsing, even when throwParseException is
            // true.
            if (unparsed != null && unparsed.Length > 0)
            {
                try
                {
                    // bool.Parse accepts "true" or "false" in any case, with surrounding
                    // whitespace allowed.
                    parsed = bool.Parse(unparsed);
                }
                catch
                {
                    // When throwParseException is false, invalid text such as "yes" yields null,
                    // the same as empty input.
                    if (throwParseException)
                    {
                        throw;
                    }
                }
            }

            return parsed;
        }



        /// <summary>
        /// Parses a string to its equivalent enum value.  Parsing is case-sensitive.
        /// Supports null values.
        /// </summary>
        /// <param name="unparsed">The string/enum to parse. (null ok)</param>
        /// <param name="throwParseException">Throw exception on parse failure</param>
        /// <returns>Returns the parsed enum value or the type T.  The the string is null, returns null.</returns>
        /// <exception cref="ArgumentException">Throws an ArgumentException if T is not an enum or the input is invalid</exception>
        /// <exception cref="OverflowException">Throws a OverflowException if input is outside the range of the source type.</exception>
        public static T? ParseEnum<T>(string unparsed, bool throwParseException = true) where T : struct, IConvertible 
        {
            //There is an inherit type restriction in the generic explicitly asking for a struct, but structs can still be added if it is an enum, which is bad, so explitly checking if its an Enum
            if (!typeof(T).IsEnum)
            {
                // The enum check runs before the input is looked at, so a non-enum T throws even
                // for null input and even when throwParseException is false.
                throw new ArgumentException("The type `T` must be an `Enum`");
            }

            T? parsed = null;
            if (unparsed != null && unparsed.Length > 0)
            {
                try
                {
                    // Enum.Parse is case-sensitive here. It also accepts numeric strings, so "99"
                    // parses even when no member has that value.
                    parsed = (T)Enum.Parse(typeof(T), unparsed);
                }
                catch
                {
                    if (throwParseException)
                    {
                        throw;
                    }
                }
            }

            return parsed;
        }



        /// <summary>
        /// Parses a string containing either seconds as a number, or time format "hh:mm:ss" to the timespan object
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static TimeSpan ParseTimeSpan(string text)
        {
            // ParseTimeSpan wraps TryParseTimeSpan and throws instead of returning false.
            ChkArg.IsNotNullOrWhiteSpace(text, "text");

            TimeSpan value;
            if (!TryParseTimeSpan(text, out value))
            {
                throw new Exception("Time span \"" + text + "\" not parsed.");
            }

            return value;
        }



        /// <summary>
        /// Attempts to parse a string containing either seconds as a number, or time format "hh:mm:ss" to the timespan object
        /// </summary>
        /// <param name="text"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool TryParseTimeSpan(string text, out TimeSpan value)
        {
            // Null or whitespace input throws rather than returning false.
            ChkArg.IsNotNullOrWhiteSpace(text, "text");

            bool result = false;
            double seconds;
            // Numbers are tried first, so "90" means 90 seconds, not 90 days as TimeSpan.TryParse
            // would read it. Parsing uses the current culture. Values outside the TimeSpan range
            // make FromSeconds throw.
            if (double.TryParse(text, out seconds))
            {
                value = TimeSpan.FromSeconds(seconds);
                result = true;
            }
            else if (TimeSpan.TryParse(text, out value))
            {
                result = true;
            }

            return result;
        }
    }
}
