using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talmevel.Common;
using System;
using System.IO;

namespace Talmevel.Media.Composition.Discovery
{
    /// <summary>
    /// This one deserializes some stuff to the specific subclass rather than go to the abstract class
    /// or an interface.
    /// </summary>
    public class PackagedMediaInfoJsonConverter : JsonConverter<IPackagedMediaInfo>
    {
        /// <summary>
        /// Shared with the list converter so single nodes and array elements are built the same
        /// way. The jobject is modified: its Type property is removed.
        /// </summary>
        public static PackagedMediaInfo ConstructNodeInfo( JObject jobject, JsonSerializer serializer )
        {
            PackagedMediaInfo result = null;

            // Peek at the type before calling serializer.Populate so we know which concrete type to create.  This
            // implementation is clumsy, but it works even if Type is declared *after* Streams.
            string type = jobject[nameof( PackagedMediaInfo.Type )].Value<string>();

            // Enum.TryParse also accepts numeric strings, so a value such as "99" parses and then
            // reaches the default case below.
            if ( !Enum.TryParse<PackagedMediaInfoType>( type, out PackagedMediaInfoType eType ) )
            {
                throw new System.IO.InvalidDataException( $"Unrecognized {nameof( PackagedMediaInfoType )}.{type}" );
            }

            switch ( eType )
            {
                case PackagedMediaInfoType.Audio:
                    result = new AudioInfo();
                    break;
                case PackagedMediaInfoType.Container:
                    result = new ContainerInfo();
                    break;
                case PackagedMediaInfoType.Image:
                    result = new ImageInfo();
                    break;
                case PackagedMediaInfoType.Subtitle:
                    result = new SubtitleStreamInfo();
                    break;
                case PackagedMediaInfoType.Video:
                    result = new VideoInfo();
                    break;
                // Unknown parses but has no concrete class, so it ends up here as well.
                default:
                    throw new NotImplementedException( $"Unhandled {nameof( PackagedMediaInfoType )}.{eType}" );
            }

            // We already know the type, don't let the populate try to reset it.  It doesn't seem to care anyway.
            jobject.Remove( nameof( PackagedMediaInfo.Type ) );

            // Populate goes through the serializer, so the property converters (Next, Caps, Tags)
            // apply to nested values.
            serializer.Populate( jobject.CreateReader(), result );

            return result;
        }

        /// <summary>
        /// A JSON null gives a null node; any token other than an object or null throws.
        /// </summary>
        public override IPackagedMediaInfo ReadJson( JsonReader reader, Type objectType, IPackagedMediaInfo existingValue, bool hasExistingValue, JsonSerializer serializer )
        {
            PackagedMediaInfo result = null;

            if ( reader.TokenType == JsonToken.StartObject )
            {
                JObject jobject = JObject.Load( reader );

                // Peek at the type before calling serializer.Populate so we know which concrete type to create.  This
                // implementation is clumsy, but it works even if Type is declared *after* Streams.
                result = ConstructNodeInfo( jobject, serializer );
            }
            else if ( reader.TokenType != JsonToken.Null )
            {
                throw new System.IO.InvalidDataException( "Can only convert objects to NodeInfo." );
            }

            return result;
        }

        public override void WriteJson( JsonWriter writer, IPackagedMediaInfo value, JsonSerializer serializer )
        {
            throw new NotImplementedException();
        }
    }
}
