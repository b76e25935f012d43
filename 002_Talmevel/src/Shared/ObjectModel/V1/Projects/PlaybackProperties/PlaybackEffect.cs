/*
 * Abstract base for a visual effect attached to a playback property. It stores the owning property
 * under a named key and requires it to be set when validated. Because it is abstract, only derived
 * types can be created.
 */
using Talmevel.Shared.ObjectModel.V1;
using Talmevel.Shared.ObjectModel.V1.Sessions;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Projects.PlaybackProperties
{
    /// <summary>
    /// Indicates to the player that it should display a visual effect.
    /// </summary>
    [DataContract(IsReference=true)]
    [TalmevelObject(TalmevelObjectType.PlaybackEffect)]
    public abstract class PlaybackEffect : TalmevelObject
    {
        public static class PropertyNames
        {
            public const string PlaybackProperty = "PlaybackEffect_PlaybackProperty";
        }

        /// <summary>
        /// This key is the one PlaybackProperty.Effects names as its related property, linking each
        /// effect to that list.
        /// </summary>
        [Volatile(PropertyNames.PlaybackProperty)]
        public PlaybackProperty PlaybackProperty
        {
            get { return Get<PlaybackProperty>(PropertyNames.PlaybackProperty); }
            set { Set(PropertyNames.PlaybackProperty, value); }
        }

        protected override void Validate(ValidationHelper validationHelper)
        {
            base.Validate(validationHelper);

            // An effect with no owning property fails validation.
            validationHelper.IsNotNull(PropertyNames.PlaybackProperty);
        }
    }
}
