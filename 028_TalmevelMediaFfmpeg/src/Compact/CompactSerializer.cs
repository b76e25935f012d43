using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Talmevel.Media.Ffmpeg.MediaDetector;

namespace Talmevel.Media.Ffmpeg.Compact
{
    /// <summary>
    /// Fills an object from one line of ffprobe's compact output (key=value pairs, CompactParser.ParseCompactLine): each
    /// property named by its JsonProperty attribute takes its value through its CompactConverter, or else through
    /// CompactParser.ParseCompactValue; a missing or idiomatic-null value leaves the property as it is.
    /// </summary>
    public class CompactSerializer<T> where T : new()
    {
        public static CompactSerializer<T> Instance { get; } = new CompactSerializer<T>();

        private List<CompactSerializerPropertyInfo> Properties { get; }

        private CompactSerializer()
        {
            Properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanWrite)
                .Select(CompactSerializerPropertyInfo.Create)
                .Where(p => p.JsonPropertyAttribute?.PropertyName != null)
                .ToList();
        }

        public T Deserialize(Dictionary<string, string> properties)
        {
            var result = new T();
            foreach (var property in Properties)
            {
                if (!properties.TryGetValue(property.JsonPropertyAttribute.PropertyName, out var unparsed))
                {
                    continue;
                }

                object value;
                if (property.CompactConverter != null)
                {
                    value = property.CompactConverter.GetType()
                        .GetMethod(nameof(ICompactConverter<object>.CompactDeserialize))
                        .Invoke(property.CompactConverter, new object[] { unparsed });
                }
                else
                {
                    var parse = ParseMethod(property.PropertyInfo.PropertyType);
                    var arguments = new object[] { properties, property.JsonPropertyAttribute.PropertyName, null };
                    if (!(bool)parse.Invoke(null, arguments))
                    {
                        continue;
                    }
                    value = arguments[2];
                }

                property.PropertyInfo.SetValue(result, value);
            }
            return result;
        }

        /// <summary>
        /// CompactParser.TryParseCompactValue closed over the property type (a nullable one parses as its underlying type).
        /// </summary>
        private static MethodInfo ParseMethod(Type propertyType)
        {
            lock (CompactParser.ParseCompactValueCache)
            {
                if (!CompactParser.ParseCompactValueCache.TryGetValue(propertyType, out var method))
                {
                    method = typeof(CompactParser).GetMethod(nameof(CompactParser.TryParseCompactValue))
                        .MakeGenericMethod(propertyType);
                    CompactParser.ParseCompactValueCache[propertyType] = method;
                }
                return method;
            }
        }
    }
}
