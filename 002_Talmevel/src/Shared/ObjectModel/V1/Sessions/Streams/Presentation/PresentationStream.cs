using Talmevel.Shared.ObjectModel.V1;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Events;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Presentation
{
    /// <summary>
    /// Represents a single presentation strema in a recroded session, such as a PowerPoint or OpenOffice Impress slideshow.
    /// </summary>
    [DataContract(IsReference=true)]
    [TalmevelObject(TalmevelObjectType.PresentationStream)]
    public class PresentationStream : Stream
    {
        /// <summary>
        /// Keys are prefixed with "PresentationStream_" so they do not clash with Stream keys.
        /// </summary>
        public static class PropertyNames
        {
            public const string PresentationFile = "PresentationStream_PresentationFile";
            public const string Slides = "PresentationStream_Slides";
            public const string SlideChanges = "PresentationStream_SlideChanges";
        }

        /// <summary>
        /// Gets the file backing this presentation stream, if it exists.
        /// </summary>
        [Volatile(PropertyNames.PresentationFile)]
        public FileLocation PresentationFile
        {
            get { return this.Get<FileLocation>(PropertyNames.PresentationFile); }
            set { this.Set(PropertyNames.PresentationFile, value); }
        }

        /// <summary>
        /// The list of slides found on this stream, in the order they were added.
        /// </summary>
        [Volatile(PropertyNames.Slides, RelatedPropertyName=Slide.PropertyNames.PresentationStream)]
        public IList<Slide> Slides
        {
            get { return this.Get<IList<Slide>>(PropertyNames.Slides); }
            set { this.Set(PropertyNames.Slides, value); }
        }
        
        /// <summary>
        /// The list of slide changes that define the timeline of this presentation stream.
        /// </summary>
        [Volatile(PropertyNames.SlideChanges, RelatedPropertyName = Event.PropertyNames.Stream)]
        public IList<SlideChange> SlideChanges
        {
            get { return this.Get<IList<SlideChange>>(PropertyNames.SlideChanges); }
            set { this.Set(PropertyNames.SlideChanges, value); }
        }

        protected override void Validate(ValidationHelper validationHelper)
        {
            // Beyond the base Stream checks, this class adds no validation, so PresentationFile
            // may be null.
            base.Validate(validationHelper);
            
        }
    }
}
