using System.Collections.Generic;
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Events;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams
{
    /// <summary>
    /// The secondary object model's representation of an onebox transcript for a session.
    /// </summary>
    [DataContract(IsReference = true)]
    [TalmevelObject(TalmevelObjectType.Transcript)]
    public class Transcript : UserCreatedObject
    {
        /// <summary>
        /// The list of captions that are associated with this onebox
        /// </summary>
        [Volatile(PropertyNames.Captions, RelatedPropertyName = Caption.PropertyNames.Transcript)]
        public IList<Caption> Captions
        {
            // Each Caption links back to this transcript through Caption.PropertyNames.Transcript,
            // so both ends describe the same relationship.
            get { return Get<IList<Caption>>(PropertyNames.Captions); }
            set { Set(PropertyNames.Captions, value); }
        }

        /// <summary>
        /// The language for this Transcript
        /// </summary>
        [Volatile(PropertyNames.Language)]
        public string Language
        {
            get { return Get<string>(PropertyNames.Language); }
            set { Set(PropertyNames.Language, value); }
        }

        /// <summary>
        /// The stream associated with the transcript.  
        /// </summary>
        [Volatile(PropertyNames.Stream)]
        public Stream Stream
        {
            // Unlike Captions, this property declares no related property, so setting it does not
            // link the transcript into any collection on the stream.
            get { return Get<Stream>(PropertyNames.Stream); }
            set { Set(PropertyNames.Stream, value); }
        }

        ///<summary>
        /// The path of the file that stores the transcript associated with the timeline for this presentation stream
        ///</summary>
        [Volatile(PropertyNames.TranscriptFile)]
        public FileLocation TranscriptFile
        {
            // The transcript content is kept in an external file, while this object holds only
            // metadata and the list of captions.
            get { return Get<FileLocation>(PropertyNames.TranscriptFile); }
            set { Set(PropertyNames.TranscriptFile, value); }
        }

        /// <summary>
        /// Validates the transcript to make sure that things look right.
        /// </summary>
        /// <param name="validationHelper">The validation helper for the given validate action</param>
        protected override void Validate(ValidationHelper validationHelper)
        {
            base.Validate(validationHelper);

            // A transcript must be attached to a stream. Language and TranscriptFile may be left
            // unset.
            validationHelper.IsNotNull(PropertyNames.Stream);
        }

        /// <summary>
        /// Constants that represent property names that are used to access individual properties of
        /// the underlying property collection
        /// </summary>
        public static class PropertyNames
        {
            /// <summary>
            /// A const to access the 'Captions' property.
            /// </summary>
            public const string Captions = "Transcript_Captions";

            /// <summary>
            /// A const to access the 'Language' property.
            /// </summary>
            public const string Language = "Transcript_Language";

            /// <summary>
            /// A const to access the 'Stream' property.
            /// </summary>
            public const string Stream = "Transcript_Stream";

            /// <summary>
            /// A const to access the 'TranscriptFile' property.
            /// </summary>
            public const string TranscriptFile = "Transcript_TranscriptFile";
        }
    }
}
