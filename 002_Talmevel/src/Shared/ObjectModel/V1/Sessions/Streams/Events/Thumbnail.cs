/*
 * Describes a thumbnail event whose Height and Width are kept in the property store inherited
 * through Event, read with Get and written with Set under the keys in PropertyNames. The same keys
 * also tag the properties through Volatile and name them in Validate, so one constant governs all
 * three uses of each property.
 */
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Volatile;
using Talmevel.Shared.ObjectModel.V1.Validation;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Events
{
    [TalmevelObject(TalmevelObjectType.Thumbnail)]
    [DataContract(IsReference = true)]
    public class Thumbnail : Event
    {
        /// <summary>
        /// The Thumbnail_ prefix follows the same Type_Property form that Site uses for its keys.
        /// </summary>
        public static class PropertyNames
        {
            public const string Height = "Thumbnail_Height";
            public const string Width = "Thumbnail_Width";
        }

        /// <summary>
        /// Height of the thumbnail
        /// </summary>
        [Volatile(PropertyNames.Height)]
        public double Height
        {
            get
            {
                return Get<double>(PropertyNames.Height);
            }
            set
            {
                Set(PropertyNames.Height, value);
            }
        }

        /// <summary>
        /// Width of the thumbnail
        /// </summary>
        [Volatile(PropertyNames.Width)]
        public double Width
        {
            get
            {
                return Get<double>(PropertyNames.Width);
            }
            set
            {
                Set(PropertyNames.Width, value);
            }
        }

        protected override string StreamCollectionPropertyName
        {
            get
            {
                // Names the thumbnail collection key of a media stream rather than one of this
                // type's own keys.
                return "MediaStream_Thumbnails";
            }
        }

        protected override void Validate(ValidationHelper validationHelper)
        {
            // Base rules run first, then the two size checks on Height and Width.
            base.Validate(validationHelper);
            validationHelper.Number<double>(PropertyNames.Height, 0);
            validationHelper.Number<double>(PropertyNames.Width, 0);
        }
    }
}
