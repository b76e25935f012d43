using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Presentation;
using Talmevel.Shared.ObjectModel.V1.TimedObjects;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Events
{
    /// <summary>
    /// Represents a single "phrase" of text that is displayed at a particular time in a video.
    /// </summary>
    [DataContract(IsReference=true)]
    [TalmevelObject(TalmevelObjectType.Caption)]
    public class Caption : Event
    {
        /// <summary>
        /// Keys are prefixed with "Caption_" so they do not clash with Event keys.
        /// </summary>
        public static class PropertyNames
        {
            public const string Text = "Caption_Text";
            public const string Transcript = "Caption_Transcript";
        }

        /// <summary>
        /// The textual value of the caption.
        /// </summary>
        [Volatile(PropertyNames.Text)]
        public string Text
        {
            get { return this.Get<string>(PropertyNames.Text); }
            set { this.Set(PropertyNames.Text, value); }
        }

        /// <summary>
        /// The transcript to which this caption belongs
        /// </summary>
        [Volatile(PropertyNames.Transcript, RelatedPropertyName=Transcript.PropertyNames.Captions)]
        public Transcript Transcript
        {
            get { return this.Get<Transcript>(PropertyNames.Transcript); }
            set { this.Set(PropertyNames.Transcript, value); }
        }

        /// <summary>
        /// This points at the stream's transcripts. Captions are measured against
        /// Transcript.Captions instead, so this name is used only as a dependency that triggers
        /// recomputation.
        /// </summary>
        protected override string StreamCollectionPropertyName
        {
            get { return Stream.PropertyNames.Transcripts; }
        }

        protected override void Validate(ValidationHelper validationHelper)
        {
            // A caption needs non-empty text and a transcript, and its Stream is required by the
            // base validation.
            base.Validate(validationHelper);
            validationHelper.String(PropertyNames.Text);
            validationHelper.IsNotNull(PropertyNames.Transcript);
        }
    }
}
