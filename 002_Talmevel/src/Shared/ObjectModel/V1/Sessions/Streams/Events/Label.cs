using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Volatile;

using Talmevel.Shared.ObjectModel.V1.Validation;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Events
{
    /// <summary>
    /// Representation of a label event in a stream.
    /// </summary>
    [DataContract(IsReference = true)]
    [TalmevelObject(TalmevelObjectType.Label)]
    public class Label : Event
    {
        /// <summary>
        /// The text that is displayed at the start of this label.
        /// </summary>
        [Volatile(PropertyNames.DisplayText)]
        public string DisplayText
        {
            // DisplayText is kept separate from SearchText, so the text shown to the user can
            // differ from the text that is indexed for search.
            get { return Get<string>(PropertyNames.DisplayText); }
            set { Set(PropertyNames.DisplayText, value); }
        }

        ///<summary>
        /// Text that is used in search-type contexts.
        /// </summary>
        [Volatile(PropertyNames.SearchText)]
        public string SearchText 
        {
            get { return Get<string>(PropertyNames.SearchText); }
            set { Set(PropertyNames.SearchText, value); }
        } 

        /// <summary>
        /// The string to use to retrieve a list of Labels from the Stream
        /// </summary>
        protected override string StreamCollectionPropertyName 
        {
            // Tells the Event base class which collection on the stream holds labels, so that a
            // label is linked into the Labels list of its stream.
            get { return Streams.Stream.PropertyNames.Labels; }
        }

        /// <summary>
        /// Validates label object before we save to DB
        /// </summary>
        /// <param name="validationHelper">The validation helper for the given validate action</param>
        protected override void Validate(ValidationHelper validationHelper)
        {
            // Labels add no rules of their own beyond the base Event validation.
            base.Validate(validationHelper);
        }

        /// <summary>
        /// Constants that represent property names that are used to access individual properties of
        /// the underlying property collection
        /// </summary>
        public static class PropertyNames
        {
            /// <summary>
            /// A const to access the DisplayText property directly
            /// </summary>
            public const string DisplayText = "Label_DisplayText";

            /// <summary>
            /// A const to access the 'SearchText' property.
            /// </summary>
            public const string SearchText = "Label_SearchText";
        }
    }
}
