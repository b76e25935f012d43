/*
 * Newtonsoft.Json converter that turns JSON string tokens into Fraction values. It is read-only:
 * serializing a Fraction through it throws.
 */
using Newtonsoft.Json;
using Talmevel.Common.Numerics.Ulong1;
using System;

namespace Talmevel.Media.Composition.Discovery
{
    public class FractionJsonConverter : JsonConverter<Fraction>
    {
        /// <summary>
        /// String tokens go through Fraction.Parse; a JSON null yields null, and any other token type
        /// throws.
        /// </summary>
        public override Fraction ReadJson( JsonReader reader, Type objectType, Fraction existingValue, bool hasExistingValue, JsonSerializer serializer )
        {
            // Starts as null so that a JSON null token returns null without calling
            // Fraction.Parse.
            Fraction result = null;

            if ( reader.TokenType == JsonToken.String )
            {
                result = Fraction.Parse( (string)reader.Value );
            }
            else if ( reader.TokenType != JsonToken.Null )
            {
                throw new System.IO.InvalidDataException( "Can only convert strings to NodeInfo." );
            }

            return result;
        }

        public override void WriteJson( JsonWriter writer, Fraction value, JsonSerializer serializer )
        {
            // Writing is unsupported, so this converter cannot be attached to a Fraction that is
            // serialized.
            throw new NotImplementedException();
        }
    }
}
