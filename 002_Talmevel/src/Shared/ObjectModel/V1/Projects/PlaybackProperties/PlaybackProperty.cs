using Talmevel.Shared.ObjectModel.V1;
using Talmevel.Shared.ObjectModel.V1.Sessions;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams;
using Talmevel.Shared.ObjectModel.V1.TimedObjects;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Projects.PlaybackProperties
{
    /// <summary>
    /// Selects which player the playback property applies to. Null means no location is specified.
    /// </summary>
    public enum PlayerLocation
    {
        MainPlayer,
        ExternalWindow
    }

    /// <summary>
    /// Indicates to the player that it should change a playback property during playback. 
    /// </summary>
    [DataContract(IsReference=true)]
    [TalmevelObject(TalmevelObjectType.PlaybackProperty)]
    public class PlaybackProperty : RelativelyTimedObject
    {
        /// <summary>
        /// Keys are prefixed with "PlaybackProperty_" so they stay unique in the shared property
        /// store.
        /// </summary>
        public static class PropertyNames
        {
            public const string Effects = "PlaybackProperty_Effects";
            public const string Order = "PlaybackProperty_Order";
            public const string PlayerLocation = "PlaybackProperty_PlayerLocation";
            public const string Project = "PlaybackProperty_Project";
            public const string Stream = "PlaybackProperty_Stream";
            public const string ViewportCoordinateX = "PlaybackProperty_ViewportCoordinateX";
            public const string ViewportCoordinateY = "PlaybackProperty_ViewportCoordinateY";
            public const string ViewportHeight = "PlaybackProperty_ViewportHeight";
            public const string ViewportWidth = "PlaybackProperty_ViewportWidth";
            public const string Volume = "PlaybackProperty_Volume";
        }

        /// <summary>
        /// The effects to display while this property is in effect.
        /// </summary>
        [Volatile(PropertyNames.Effects, RelatedPropertyName = PlaybackEffect.PropertyNames.PlaybackProperty)]
        public IList<PlaybackEffect> Effects
        {
            get { return Get<IList<PlaybackEffect>>(PropertyNames.Effects); }
            set { Set(PropertyNames.Effects, value); }
        }

        /// <summary>
        /// The rendering order for playback properties that implicitly or explicitly target eachother.
        /// </summary>
        /// <remarks>
        /// For example, a muted stream's property's mute value will override that of the session's mute state while 
        /// the property is in effect.
        /// </remarks>
        [Volatile(PropertyNames.Order)]
        public int? Order
        {
            get { return Get<int?>(PropertyNames.Order); }
            set { Set(PropertyNames.Order, value); }
        }

        /// <summary>
        /// The location of the player into which the property will be applied.
        /// </summary>
        [Volatile(PropertyNames.PlayerLocation)]
        public PlayerLocation? PlayerLocation
        {
            get { return Get<PlayerLocation?>(PropertyNames.PlayerLocation); }
            set { Set(PropertyNames.PlayerLocation, value); }
        }

        /// <summary>
        /// The project to which this property belongs.
        /// </summary>
        [Volatile(PropertyNames.Project, RelatedPropertyName = Projects.Project.PropertyNames.PlaybackProperties)]
        public Project Project
        {
            get { return Get<Project>(PropertyNames.Project); }
            set { Set(PropertyNames.Project, value); }
        }

        /// <summary>
        /// The stream that this property targets.
        /// </summary>
        [Volatile(PropertyNames.Stream)]
        public Stream Stream
        {
            get { return Get<Stream>(PropertyNames.Stream); }
            set { Set(PropertyNames.Stream, value); }
        }

        /// <summary>
        /// The X-axis coordinate of the upper-left corner of the viewport area of the player in which to apply the property.
        /// </summary>
        /// <remarks>
        /// This is specified as a percentage (on a scale of 0 to 1) of the player's height. So, to target the upper
        /// left corner of the <see cref="Talmevel.Shared.ObjectModel.V1.Sessions.Streams.MediaStream"/>, you would specify 0.0 for the coordinates.
        /// </remarks>
        [Volatile(PropertyNames.ViewportCoordinateX)]
        public double? ViewportCoordinateX
        {
            get { return Get<double?>(PropertyNames.ViewportCoordinateX); }
            set { Set(PropertyNames.ViewportCoordinateX, value); }
        }

        /// <summary>
        /// The Y-axis coordinate of the upper-left corner of the viewport area of the player in which to apply the property.
        /// </summary>
        /// <remarks>
        /// This is specified as a percentage (on a scale of 0 to 1) of the player's height. So, to target the upper
        /// left corner of the <see cref="Talmevel.Shared.ObjectModel.V1.Sessions.Streams.MediaStream"/>, you would specify 0.0 for the coordinates.
        /// </remarks>
        [Volatile(PropertyNames.ViewportCoordinateY)]
        public double? ViewportCoordinateY
        {
            get { return Get<double?>(PropertyNames.ViewportCoordinateY); }
            set { Set(PropertyNames.ViewportCoordinateY, value); }
        }

        /// <summary>
        /// The height of the viewport area of the player in which to make the effect.
        /// </summary>
        /// <remarks>
        /// This is specified as a percentage (on a scale of 0 to 1) of the player's height. So, to cover
        /// the entire height of the <see cref="Talmevel.Shared.ObjectModel.V1.Sessions.Streams.MediaStream"/>, you would specify 1.0 for the height.
        /// </remarks>
        [Volatile(PropertyNames.ViewportHeight)]
        public double? ViewportHeight
        {
            get { return Get<double?>(PropertyNames.ViewportHeight); }
            set { Set(PropertyNames.ViewportHeight, value); }
        }

        /// <summary>
        /// The width of the viewport area of the player in which to make the effect.
        /// </summary>
        /// <remarks>
        /// This is specified as a percentage (on a scale of 0 to 1) of the player's height. So, to cover
        /// the entire width of the <see cref="Talmevel.Shared.ObjectModel.V1.Sessions.Streams.MediaStream"/>, you would specify 1.0 for the width.
        /// </remarks>
        [Volatile(PropertyNames.ViewportWidth)]
        public double? ViewportWidth
        {
            get { return Get<double?>(PropertyNames.ViewportWidth); }
            set { Set(PropertyNames.ViewportWidth, value); }
        }

        /// <summary>
        /// The volume of the target media stream or session, on a scale from 0.0 to 1.0.
        /// </summary>
        /// <remarks>
        /// Note that the player actually enforces a volume range of 0.01 to 1 and specifies its master volume in decibels, while 
        /// a value of 0 indicates a mute state. Other than the logarithmic volume scale and minor rounding errors, the values are equivalent.
        /// </remarks>
        [Volatile(PropertyNames.Volume)]
        public double? Volume
        {
            get { return Get<double?>(PropertyNames.Volume); }
            set { Set(PropertyNames.Volume, value); }
        }

        /// <summary>
        /// Verifies that the order and the viewport values are null or nonnegative and that the volume is null or falls between 0.0 and 1.0.
        ///
        /// Also verifies that the assigned project and stream are not null.
        /// </summary>
        /// <param name="validationHelper"></param>
        protected override void Validate(ValidationHelper validationHelper)
        {
            // Base validation runs first. After that, every nullable numeric value is checked only
            // when it is set, and Project and Stream are always required.
            base.Validate(validationHelper);

            validationHelper.Number<int>(PropertyNames.Order, 0, null);
            validationHelper.IsNotNull(PropertyNames.Project);
            validationHelper.IsNotNull(PropertyNames.Stream);
            validationHelper.Number<double>(PropertyNames.ViewportCoordinateX, 0, null);
            validationHelper.Number<double>(PropertyNames.ViewportCoordinateY, 0, null);
            validationHelper.Number<double>(PropertyNames.ViewportHeight, 0, null);
            validationHelper.Number<double>(PropertyNames.ViewportWidth, 0, null);
            // The bounds are inclusive, so 0 (mute) and 1 both pass.
            validationHelper.Number<double>(PropertyNames.Volume, 0, 1);
        }
    }
}
