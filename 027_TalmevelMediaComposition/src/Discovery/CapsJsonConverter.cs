/*
 * Lets Json.NET read a Caps value from a JSON string token that holds GStreamer caps text, parsed
 * with Caps.FromGstreamerString. A token of any other type yields null, and WriteJson throws
 * NotSupportedException.
 */
using Newtonsoft.Json;
using System;

namespace Talmevel.Media.Composition.Discovery
{
    public class CapsJsonConverter : JsonConverter<Caps>
    {
        #region Public Methods

        public override Caps ReadJson(
            JsonReader reader,
            Type objectType,
            Caps existingValue,
            bool hasExistingValue,
            JsonSerializer serializer)
        {
            Caps result = null;

            if (reader.TokenType == JsonToken.String)
            {
                // Any CapsParsingException raised by the parse reaches the deserializer's caller.
                result = Caps.FromGstreamerString((string)reader.Value);
            }

            return result;
        }

        public override void WriteJson(JsonWriter writer, Caps value, JsonSerializer serializer)
        {
            throw new NotSupportedException("Writing caps as JSON is not supported.");
        }

        #endregion
    }
}
