using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Presentation
{
    /// <summary>
    /// A single slide image that was captured as part of a presentation stream
    /// </summary>
    [TalmevelObject(TalmevelObjectType.Slide)]
    [DataContract(IsReference = true)]
    public class Slide : UserCreatedObject
    {
        /// <summary>
        /// Caption associated with the Slide.  In a PowerPoint slide this would be the Title.
        /// </summary>
        [Volatile(PropertyNames.Caption)]
        public string Caption
        {
            get { return Get<string>(PropertyNames.Caption); }
            set { Set(PropertyNames.Caption, value); }
        }

        /// <summary>
        /// Image associated with the slide.  In PowerPoint this would extracted from the slide.
        /// </summary>
        [Volatile(PropertyNames.Image)]
        public FileLocation Image
        {
            get { return Get<FileLocation>(PropertyNames.Image); }
            set { Set(PropertyNames.Image, value); }
        }

        /// <summary>
        /// The presentation stream associated with the slide
        /// </summary>
        [Volatile(PropertyNames.PresentationStream, RelatedPropertyName = PresentationStream.PropertyNames.Slides)]
        public PresentationStream PresentationStream
        {
            // Linked to PresentationStream.Slides through RelatedPropertyName, so both ends
            // describe the same ownership.
            get { return Get<PresentationStream>(PropertyNames.PresentationStream); }
            set { Set(PropertyNames.PresentationStream, value); }
        }

        /// <summary>
        /// Notes that were associated with this slide in the presentation
        /// </summary>
        [Volatile(PropertyNames.PresenterNotes)]
        public string PresenterNotes
        {
            get { return Get<string>(PropertyNames.PresenterNotes); }
            set { Set(PropertyNames.PresenterNotes, value); }
        }

        /// <summary>
        /// The index of this slide in the presentation.
        /// </summary>
        [Volatile(PropertyNames.SlideIndex)]
        public int SlideIndex
        {
            // The position of the slide within its presentation. No range or uniqueness is
            // enforced here.
            get { return Get<int>(PropertyNames.SlideIndex); }
            set { Set(PropertyNames.SlideIndex, value); }
        }

        /// <summary>
        /// Body text that was contained on the slide.  This is useful for searching, and could be important
        /// for other clients to have access to.
        /// </summary>
        [Volatile(PropertyNames.SlideText)]
        public string SlideText
        {
            // SlideText, together with Caption and PresenterNotes, is optional; validation does
            // not require any of them.
            get { return Get<string>(PropertyNames.SlideText); }
            set { Set(PropertyNames.SlideText, value); }
        }

        /// <summary>
        /// Ensures that the presentation stream is not null.
        /// </summary>
        /// <param name="validationHelper">The validation helper for the given validate action</param>
        protected override void Validate(ValidationHelper validationHelper)
        {
            base.Validate(validationHelper);

            // Only the owning stream is required. A slide may exist without an image, caption or
            // text.
            validationHelper.IsNotNull(PropertyNames.PresentationStream);
        }

        /// <summary>
        /// Constants that represent property names that are used to access individual properties of
        /// the underlying property collection
        /// </summary>
        public static class PropertyNames
        {
            /// <summary>
            /// A const to access the 'Caption' property.
            /// </summary>
            public const string Caption = "Slide_Caption";

            /// <summary>
            /// A const to access the 'Image' property.
            /// </summary>
            public const string Image = "Slide_Image";

            /// <summary>
            /// A const to access the 'PresentationStream' property.
            /// </summary>
            public const string PresentationStream = "Slide_PresentationStream";

            /// <summary>
            /// A const to access the 'PresenterNotes' property.
            /// </summary>
            public const string PresenterNotes = "Slide_PresenterNotes";

            /// <summary>
            /// A const to access the 'SlideIndex' property.
            /// </summary>
            public const string SlideIndex = "Slide_SlideIndex";

            /// <summary>
            /// A const to access the 'SlideText' property.
            /// </summary>
            public const string SlideText = "Slide_SlideText";
        }
    }
}
