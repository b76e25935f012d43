using System;
using Newtonsoft.Json;
using Talmevel.Numerics.Long1;

namespace Talmevel.Media.Ffmpeg.MediaDetector
{
    /// <summary>
    /// Reads and writes ffprobe's colon delimited fractions (e.g. sample_aspect_ratio "16:9") in its JSON output, the
    /// way ColonDelimitedFractionCompactConverter does for the compact output.
    /// </summary>
    public class ColonDelimitedFractionJsonConverter : JsonConverter<Fraction>
    {
        private static readonly ColonDelimitedFractionCompactConverter Compact = new ColonDelimitedFractionCompactConverter();

        public override Fraction ReadJson(JsonReader reader, Type objectType, Fraction existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            return reader.TokenType == JsonToken.String ? Compact.CompactDeserialize((string)reader.Value) : null;
        }

        public override void WriteJson(JsonWriter writer, Fraction value, JsonSerializer serializer)
        {
            writer.WriteValue(Compact.CompactSerialize(value));
        }
    }
}
