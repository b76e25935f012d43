using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace Talmevel.Shared.Helpers
{
    /// <summary>
    /// Helper class for parsing/converting strings to various common types.
    /// </summary>
    public static class StringParser
    {
        /// <summary>
        /// A dictionary containing conversion methods for one type to another
        /// </summary>
        public static Dictionary<Type, Func<string, object>> Converters;

        /// <summary>
        /// The static constructor runs once, before the first use of the class.
        /// </summary>
        static StringParser()
        {
            // Converters is public and mutable: registrations affect every later call, and
            // Dictionary is not safe for concurrent writes. Guid is registered because string's
            // IConvertible cannot convert to Guid.
            Converters = new Dictionary<Type, Func<string, object>>();

            // Guid conversion
            Converters.Add(typeof(Guid), input => new Guid(input));
        }

        /// <summary>
        /// Converts an input to its nullable type. A variety of inputs are used, but anything that throws an exception will return null
        /// </summary>
        /// <typeparam name="T">The expected return type, can only be a value type like a struct or primitive, can not contain nulls</typeparam>
        /// <param name="input">The input to convert</param>
        /// <param name="cultureInfo">The culture information for any parsing / formatting to complete (defaults to Invariant)</param>
        /// <param name="converter">A user provided converter for when IConvertible isn't a sufficient conversion</param>
        /// <returns>A nullable version of the defined type converted from the input</returns>
        public static T? TryNullable<T>(string input, CultureInfo cultureInfo, Func<string, T> converter = null) where T : struct
        {
            T? result = null;
            try
            {
                // Null or empty input returns null without conversion; whitespace still goes
                // through conversion.
                if (!string.IsNullOrEmpty(input))
                {
                    // If the user provides their own converter use that
                    if (converter != null)
                    {
                        // The precedence is caller converter, then registered converter, then
                        // enum, then IConvertible.
                        result = converter(input);
                    }
                    else if (Converters.ContainsKey(typeof(T)))
                    {
                        // The object result is unboxed, so a registered converter must return a
                        // boxed T exactly.
                        result = (T)Converters[typeof(T)](input);
                    }
                    // Handle enums
                    else if (typeof(T).IsEnum)
                    {
                        // Enum.Parse is case-sensitive and also accepts numeric strings, so an
                        // undefined value like "42" still parses.
                        result = (T)Enum.Parse(typeof(T), input);
                    }
                    // Otherwise assume its IConvertible. If that fails, it is expected that an exception will catch it
                    else
                    {
                        var convertible = (IConvertible)input;
                        // cultureInfo controls number and date parsing here, e.g. "1.5" as a
                        // double under invariant culture gives 1.5.
                        result = (T)convertible.ToType(typeof(T), cultureInfo);
                    }
                }
            }
            catch
            {
                // Conversion failed
                result = null;
            }

            // Any exception, including one thrown by a caller's converter, ends up as null.
            return result;
        }

        /// <summary>
        /// Converts an input to its value type, or its default, as defined by InputDesc Language. A variety of inputs are used, 
        /// but anything that throws an exception will return default(T)
        /// </summary>
        /// <typeparam name="T">The expected return type, can only be a value type like a struct or primitive, can not contain nulls</typeparam>
        /// <param name="input">The input to convert</param>
        /// <param name="cultureInfo">The culture information for any parsing / formatting to complete (defaults to Invariant)</param>
        /// <param name="converter">A user provided converter for when IConvertible isn't a sufficient conversion</param>
        /// <returns>A nullable version of the defined type converted from the input</returns>
        public static T TryDefault<T>(string input, CultureInfo cultureInfo, Func<string, T> converter = null) where T : struct
        {
            // default(T) is, for example, 0 for int and Guid.Empty for Guid.
            return TryDefault(input, default(T), cultureInfo, converter);
        }

        /// <summary>
        /// Converts an input to its value type, or its default, as defined by InputDesc Language. A variety of inputs are used, 
        /// but anything that throws an exception will return default(T)
        /// </summary>
        /// <typeparam name="T">The expected return type, can only be a value type like a struct or primitive, can not contain nulls</typeparam>
        /// <param name="input">The input to convert</param>
        /// <param name="defaultValue">The default value to use</param>
        /// <param name="cultureInfo">The culture information for any parsing / formatting to complete (defaults to Invariant)</param>
        /// <param name="converter">A user provided converter for when IConvertible isn't a sufficient conversion</param>
        /// <returns>A nullable version of the defined type converted from the input</returns>
        public static T TryDefault<T>(string input, T defaultValue, CultureInfo cultureInfo, Func<string, T> converter = null) where T : struct
        {
            T? result = TryNullable(input, cultureInfo, converter);
            // Failed, empty and null input all return defaultValue, which is indistinguishable
            // from a parsed value equal to it.
            if (result == null)
            {
                return defaultValue;
            }

            return result.Value;
        }

        /// <summary>
        /// Parses the given string into an int, and constrains it to the given range. Returns false if string cannot be parsed as int.
        /// To parse into a different type, use TryNullable
        /// </summary>
        /// <param name="input">The string to parse as an int</param>
        /// <param name="min">The minimum acceptable value to return</param>
        /// <param name="max">The maximum acceptable value to return</param>
        /// <param name="result">If the input can be parsed as an int, parsed value (constrained to range). 0 if input could not be parsed</param>
        /// <returns>True if input can be parsed as an int, false if not.</returns>
        public static bool TryParseInt32InRange(string input, int min, int max, out int result)
        {
            // Try to parse result as an int
            if (int.TryParse(input, out result))
            {
                // Constrain arbitrary integer to the range specified
                result = Math.Max(min, Math.Min(max, result));
                // The value is clamped, e.g. "500" with range 0..100 gives 100 and true. If min >
                // max, min wins.
                return true;
            }

            // int.TryParse has already set result to 0.
            return false;
        }
    }
}
