/*
 * Base for discovered media nodes. It holds the fields common to every node and provides
 * structural equality that picks a subclass comparer from the node's Type. Nodes form a chain
 * through Next, which PackagedMediaInfoJsonConverter deserializes into a concrete subclass. Caps
 * and Tags use their own JSON converters.
 */
using Newtonsoft.Json;
using System;

namespace Talmevel.Media.Composition.Discovery
{
    public abstract class PackagedMediaInfo : IPackagedMediaInfo
    {
        /// <summary>
        /// Two nulls are equal and a single null is unequal. Otherwise the Type of a chooses the
        /// subclass comparer, and the casts rely on each node's Type matching its runtime class.
        /// </summary>
        public static bool CheckEqual( IPackagedMediaInfo a, IPackagedMediaInfo b )
        {
            bool result;

            if ( a == null && b == null )
            {
                result = true;
            }
            else if ( a == null || b == null )
            {
                result = false;
            }
            else if ( a.Type != b.Type )
            {
                result = false;
            }
            else if ( a.Type == PackagedMediaInfoType.Audio )
            {
                result = AudioInfo.CheckEqual( (AudioInfo)a, (AudioInfo)b );
            }
            else if ( a.Type == PackagedMediaInfoType.Container )
            {
                result = ContainerInfo.CheckEqual( (ContainerInfo)a, (ContainerInfo)b );
            }
            else if ( a.Type == PackagedMediaInfoType.Image )
            {
                result = ImageInfo.CheckEqual( (ImageInfo)a, (ImageInfo)b );
            }
            else if ( a.Type == PackagedMediaInfoType.Subtitle )
            {
                result = SubtitleStreamInfo.CheckEqual( (SubtitleStreamInfo)a, (SubtitleStreamInfo)b );
            }
            else if ( a.Type == PackagedMediaInfoType.Video )
            {
                result = VideoInfo.CheckEqual( (VideoInfo)a, (VideoInfo)b );
            }
            else
            {
                // Unknown is the Type this base class reports, so only the common fields are
                // compared. Any other unlisted type value throws.
                if ( PackagedMediaInfoType.Unknown == a.Type )
                {
                    result = CheckEqualCommon( a, b );
                }
                else
                {
                    throw new NotImplementedException( $"Unhandled {nameof( PackagedMediaInfoType )}.{a.Type}." );
                }
            }

            return result;
        }

        protected static bool CheckEqualCommon( IPackagedMediaInfo a, IPackagedMediaInfo b )
        {
            bool result;

            if ( a == null && b == null )
            {
                return true;
            }

            if ( a == null || b == null )
            {
                return false;
            }

            // Comparing Next calls the dispatching CheckEqual, which recurses down the chain, so
            // two chains are equal only if every linked node matches in order. The && chain stops
            // at the first mismatch.
            result =
                Discovery.Caps.CheckEqual( a.Caps, b.Caps ) &&
                string.Equals( a.Id, b.Id ) &&
                CheckEqual( a.Next, b.Next ) &&
                ( a.Type == b.Type ) &&
                Struct.CheckEqual( a.Tags, b.Tags );

            return result;
        }

        [JsonConverter( typeof( PackagedMediaInfoJsonConverter ) )]
        public IPackagedMediaInfo Next { get; set; }

        public string Id { get; set; }

        [JsonConverter( typeof( CapsJsonConverter ) )]
        public Caps Caps { get; set; }

        [JsonConverter( typeof( TagListJsonConverter ) )]
        public TagList Tags { get; set; }

        /// <summary>
        /// Serialized as the enum member's name rather than its number; subclasses override this
        /// getter to report their own type.
        /// </summary>
        [JsonConverter( typeof( Newtonsoft.Json.Converters.StringEnumConverter ) )]
        public virtual PackagedMediaInfoType Type { get { return PackagedMediaInfoType.Unknown; } }

        /// <summary>
        /// This is not implemented right now.  Plan is to implement it in the future.  For now this is always null.
        /// </summary>
        [Obsolete( "This is not implemented right now.  Plan is to implement it in the future.  For now this is always null." )]
        public Toc Toc { get; set; }
    }
}
