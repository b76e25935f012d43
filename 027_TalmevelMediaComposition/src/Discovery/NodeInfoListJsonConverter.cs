/*
 * Reads a JSON array into a list of packaged media descriptions. Each object element goes to
 * PackagedMediaInfoJsonConverter.ConstructNodeInfo, which builds the concrete subclass named by
 * its Type field. A JSON null yields a null list, any other non-array token throws, and writing is
 * unsupported.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;

namespace Talmevel.Media.Composition.Discovery
{
    public class NodeInfoListJsonConverter : JsonConverter<List<IPackagedMediaInfo>>
    {
        public override List<IPackagedMediaInfo> ReadJson( JsonReader reader, Type objectType, List<IPackagedMediaInfo> existingValue, bool hasExistingValue, JsonSerializer serializer )
        {
            List<IPackagedMediaInfo> result = null;

            if ( reader.TokenType == JsonToken.StartArray )
            {
                result = new List<IPackagedMediaInfo>();

                // Loading the whole array consumes it from the reader, so each element's token
                // type can be checked before anything is constructed.
                JArray jarray = JArray.Load( reader );

                foreach ( JToken token in jarray )
                {
                    // Null elements are dropped, so the list can be shorter than the JSON array;
                    // for example, [ {...}, null ] yields one entry.
                    if ( token.Type == JTokenType.Null )
                    {
                        continue;
                    }
                    else if ( token.Type == JTokenType.Object )
                    {
                        JObject jobject = (JObject)token;
                        var nodeInfo = PackagedMediaInfoJsonConverter.ConstructNodeInfo( jobject, serializer );
                        result.Add( nodeInfo );
                    }
                    else
                    {
                        // A number, string or nested array anywhere in the array aborts the whole
                        // read rather than being skipped.
                        throw new System.IO.InvalidDataException( "Array contained a token that was not an object." );
                    }
                }
            }
            else if ( reader.TokenType != JsonToken.Null )
            {
                throw new System.IO.InvalidDataException( "Can only convert objects to NodeInfo, or lists to List<NodeInfo>" );
            }

            return result;
        }

        public override void WriteJson( JsonWriter writer, List<IPackagedMediaInfo> value, JsonSerializer serializer )
        {
            throw new NotImplementedException();
        }
    }
}
