/*
 * Describes an image stream by reusing all of VideoInfo's data and equality, and reports the Image
 * type instead.
 */
using Newtonsoft.Json;
using System;

namespace Talmevel.Media.Composition.Discovery
{
    public class ImageInfo : VideoInfo
    {
        public static bool CheckEqual( ImageInfo a, ImageInfo b )
        {
            return VideoInfo.CheckEqual( a, b );
        }

        #region IPackagedMediaInfo Members

        public override PackagedMediaInfoType Type { get { return PackagedMediaInfoType.Image; } }

        #endregion
    }
}
