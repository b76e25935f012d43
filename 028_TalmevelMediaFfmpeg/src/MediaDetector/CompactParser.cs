using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.ComponentModel;

namespace Talmevel.Media.Ffmpeg.MediaDetector
{
    static class CompactParser
    {
        public static (string prefix, Dictionary<string, string> properties) ParseCompactLine(string line)
        {
            // Splits only at the first '|', so parts[0] is the prefix and everything after it
            // stays intact; a line with no '|' has no parts[1] and throws. Nested sections (a
            // frame's "side_data") appear as a bare name without '=', and may repeat keys: the
            // bare names are skipped and the first value of a key is kept.
            var parts = line.Split(new[] { '|' }, 2);
            var properties = parts[1].Split('|')
                .Select(property => property.Split(new[] { '=' }, 2))
                .Where(s => s.Length == 2)
                .GroupBy(s => s[0])
                .ToDictionary(g => g.Key, g => g.First()[1]);
            return (parts[0], properties);
        }

        /// <summary>
        /// Missing, "N/A", "unknown" and unconvertible values all yield default(T), so 0 is
        /// indistinguishable from absent.
        /// </summary>
        public static T ParseCompactValue<T>(Dictionary<string, string> properties, string key)
        {
            TryParseCompactValue(properties, key, out T value);
            return value;
        }

        public static bool TryParseCompactValue<T>(Dictionary<string, string> properties, string key, out T value)
        {
            if (!properties.TryGetValue(key, out var stringValue))
            {
                value = default(T);
                return false;
            }

            // Ffmpeg uses "N/A" and "unknown" to mean unknown/indeterminate (idiomatic)
            if (IsIdiomaticNull(stringValue))
            {
                value = default(T);
                return false;
            }

            // Strings bypass the converter and are returned as stored.
            if (typeof(T) == typeof(string))
            {
                value = (T)(object)stringValue;
                return true;
            }

            try
            {
                // ffprobe writes numbers with a dot, whatever the culture, so they are read
                // invariantly. ConvertFromInvariantString can also throw FormatException or other
                // exceptions for malformed input, and only NotSupportedException is caught here.
                TypeConverter typeConverter = TypeDescriptor.GetConverter(typeof(T));
                if (typeConverter != null)
                {
                    value = (T)typeConverter.ConvertFromInvariantString(stringValue);
                    return true;
                }
            }
            catch (NotSupportedException)
            {
                // If the string can't be converted, silently return default(T)
            }

            value = default(T);
            return false;
        }

        public static readonly Dictionary<Type, MethodInfo> ParseCompactValueCache = new Dictionary<Type, MethodInfo>();

        public static bool IsIdiomaticNull(string value) => value == "N/A" || value == "unknown";
    }
}
