using System;
using Talmevel.Data.Core.Models;
using Newtonsoft.Json;

namespace Talmevel.Data.Core.Helpers
{
    /// <summary>
    /// This is a really, really hacky way to more or less get something serialized with its full data model (minus keys, which we remove with the
    /// result of JsonBowdlerizer.Bowdlerize. There aren't great general global serialization rules, full serialization models based on types are convoluted,
    /// and in this case, we don't need it to get done to implementations. I think this is sufficient for now though. IdProvider.ToJson() isn't usable because
    /// a lot of the subclassing for IdProvider isn't set up right, so we're left to roll our own.
    /// </summary>
    public class ObfuscatingIdProviderJsonConverter : JsonConverter<IdProvider>
    {
        /// <summary>
        /// Shared instance; the converter keeps no per-call state beyond its fixed bowdlerizer.
        /// </summary>
        public static readonly ObfuscatingIdProviderJsonConverter Instance = new ObfuscatingIdProviderJsonConverter();

        private JsonBowdlerizer bowdlerizer;

        public ObfuscatingIdProviderJsonConverter()
        {
            string[] fieldsToObfuscate = new []
            {
                "_AdminId",
                "_AdminKey",
                "_AdminToken",
                "_ApplicationKey",
                "_ClientId",
                "_ClientSecret"
            };
            // Keep threshold of 8 means values shorter than 8 characters are fully masked, and
            // longer ones show two characters at each end.
            bowdlerizer = new JsonBowdlerizer(fieldsToObfuscate, 8, '*');
        }

        public override void WriteJson(JsonWriter writer, IdProvider value, JsonSerializer serializer)
        {
            // FromObject is called without the serializer, so settings and converters of the outer
            // serializer are not applied to the nested object.
            Newtonsoft.Json.Linq.JToken t = Newtonsoft.Json.Linq.JToken.FromObject(value);
            // Only JSON objects have named properties to mask; null or other tokens are written
            // unchanged.
            if (t.Type != Newtonsoft.Json.Linq.JTokenType.Object)
            {
                t.WriteTo(writer);
            }
            else
            {
                var o = (Newtonsoft.Json.Linq.JObject)t;
                bowdlerizer.Bowdlerize(o);
                o.WriteTo(writer);
            }
        }

        public override IdProvider ReadJson(JsonReader reader, Type objectType, IdProvider existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException("Reading is not supported by this converter");
        }

        /// <summary>
        /// Write-only converter, so ReadJson is never called by the serializer.
        /// </summary>
        public override bool CanRead => false;
    }
}
