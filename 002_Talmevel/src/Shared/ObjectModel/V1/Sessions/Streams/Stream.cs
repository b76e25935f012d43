namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Events;
    using Talmevel.Shared.ObjectModel.V1.TimedObjects;
    using Talmevel.Shared.ObjectModel.V1.Volatile;

    /// <summary>
    /// Base class for a time-based segment of a session.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public abstract class Stream : AbsolutelyTimedObject
    {
        /// <summary>
        /// Gets or sets the language-specific name of this stream.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// The session this stream belongs to.
        /// </summary>
        [Volatile(PropertyNames.Session)]
        public Session Session
        {
            get { return Get<Session>(PropertyNames.Session); }
            set { Set(PropertyNames.Session, value); }
        }

        [Volatile(PropertyNames.Labels, RelatedPropertyName = Event.PropertyNames.Stream)]
        public IList<Label> Labels
        {
            get { return Get<IList<Label>>(PropertyNames.Labels); }
            set { Set(PropertyNames.Labels, value); }
        }

        [Volatile(PropertyNames.Tags, RelatedPropertyName = Event.PropertyNames.Stream)]
        public IList<StructuredTag> Tags
        {
            get { return Get<IList<StructuredTag>>(PropertyNames.Tags); }
            set { Set(PropertyNames.Tags, value); }
        }

        [Volatile(PropertyNames.Transcripts, RelatedPropertyName = Transcript.PropertyNames.Stream)]
        public IList<Transcript> Transcripts
        {
            get { return Get<IList<Transcript>>(PropertyNames.Transcripts); }
            set { Set(PropertyNames.Transcripts, value); }
        }

        [Volatile(PropertyNames.Urls, RelatedPropertyName = Event.PropertyNames.Stream)]
        public IList<Url> Urls
        {
            get { return Get<IList<Url>>(PropertyNames.Urls); }
            set { Set(PropertyNames.Urls, value); }
        }

        /// <summary>
        /// Constants that represent property names that are used to access individual properties of the
        /// underlying property collection
        /// </summary>
        public new static class PropertyNames
        {
            public const string Labels = "Stream_Labels";

            public const string Session = "Stream_Session";

            public const string Tags = "Stream_Tags";

            public const string Transcripts = "Stream_Transcripts";

            public const string Urls = "Stream_Urls";
        }
    }
}
