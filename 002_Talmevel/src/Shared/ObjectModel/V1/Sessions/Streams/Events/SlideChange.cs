/*
 * Marks a point in a presentation stream where a slide is shown. It holds that slide and points
 * the shared Event duration logic at the stream's SlideChanges list.
 */
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Presentation;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Events
{
    /// <summary>
    /// An event object that represents a slide change in a presentation.
    /// </summary>
    [DataContract(IsReference=true)]
    [TalmevelObject(TalmevelObjectType.SlideChange)]
    public class SlideChange : Event
    {
        public static class PropertyNames
        {
            public const string Slide = "SlideChange_Slide";
        }

        /// <summary>
        /// The slide displayed.
        /// </summary>
        [Volatile(PropertyNames.Slide)]
        public Slide Slide
        {
            get { return Get<Slide>(PropertyNames.Slide); }
            set { Set(PropertyNames.Slide, value); }
        }

        protected override string StreamCollectionPropertyName
        {
            // Event's Duration computation reads this key from Stream. A slide change therefore
            // lasts until the next timed change, or until the stream ends.
            get { return PresentationStream.PropertyNames.SlideChanges; }
        }

        protected override void Validate(ValidationHelper validationHelper)
        {
            base.Validate(validationHelper);
            // A change with no slide fails validation, in addition to the base Event check that a
            // stream is set.
            validationHelper.IsNotNull(PropertyNames.Slide);
        }
    }
}
