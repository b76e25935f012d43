using Talmevel.Shared.ObjectModel.V1.TimedObjects;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Events
{
    /// <summary>
    /// A custom "tag" or marker of aribtrary data in a stream.
    /// </summary>
    [DataContract(IsReference=true)]
    [TalmevelObject(TalmevelObjectType.StructuredTag)]
    public class StructuredTag : Event
    {
        /// <summary>
        /// Keys are prefixed with "StructuredTag_" so they do not clash with Event keys.
        /// </summary>
        public static class PropertyNames
        {
            public const string Data = "StructuredTag_Data";
            public const string Type = "StructuredTag_Type";
        }

        /// <summary>
        /// The data associated with the tag.
        /// </summary>
        [Volatile(PropertyNames.Data)]
        public ISerializable Data
        {
            get { return Get<ISerializable>(PropertyNames.Data); }
            set { Set(PropertyNames.Data, value); }
        }

        /// <summary>
        /// A name that uniquely identifies the type of tag to whatever system is reading it. 
        /// </summary>
        [Volatile(PropertyNames.Type)]
        public string Type
        {
            get { return Get<string>(PropertyNames.Type); }
            set { Set(PropertyNames.Type, value); }
        }

        /// <summary>
        /// Tags are measured against the stream's Tags list, so a tag without its own duration
        /// lasts until the next tag.
        /// </summary>
        protected override string StreamCollectionPropertyName
        {
            get { return Stream.PropertyNames.Tags; }
        }

        protected override void Validate(ValidationHelper validationHelper)
        {
            base.Validate(validationHelper);

            validationHelper.IsNotNull(PropertyNames.Data);
            validationHelper.String(PropertyNames.Type);
        }
    }
}
