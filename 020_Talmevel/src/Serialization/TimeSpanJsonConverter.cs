/*
 * Converts TimeSpan and nullable TimeSpan values to and from JSON strings in xs:duration form
 * through XmlConvert. The shared Instance can be added to a serializer's converter list.
 */
using System;
using System.Xml;
using Newtonsoft.Json;

namespace Talmevel.Serialization
{
    /// <summary>
    /// Writes and reads TimeSpan values as ISO 8601 durations ("PT1M30S"), the form the server's WCF JSON endpoints use.
    /// </summary>
    public class TimeSpanJsonConverter : JsonConverter
    {
        public static TimeSpanJsonConverter Instance { get; } = new TimeSpanJsonConverter();

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(TimeSpan) || objectType == typeof(TimeSpan?);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // For example, 90 seconds is written as "PT1M30S".
            writer.WriteValue(XmlConvert.ToString((TimeSpan)value));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                // A JSON null becomes a null TimeSpan? rather than a parse error.
                return null;
            }

            // The token's value is cast to string, so "PT1M30S" reads back as 90 seconds.
            return XmlConvert.ToTimeSpan((string)reader.Value);
        }
    }
}
