using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Folders;
using Talmevel.Shared.ObjectModel.V1.LazyLoaded;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Presentation;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;

namespace Talmevel.Shared.ObjectModel.V1.Sessions
{
    /// <summary>
    /// The secondary object model's representation of a session recording.
    /// This object-model contains all 
    /// the relevant events generated and the associated files for display.
    /// </summary>
    [TalmevelObject(TalmevelObjectType.Session)]
    [DataContract(IsReference = true)]
    public class Session : TimedObjects.AbsolutelyTimedObject
    {
        /// <summary>
        /// The description given by the user after the recording has completed.
        /// </summary>
        [Volatile(PropertyNames.Description)]
        public string Description
        {
            get { return Get<string>(PropertyNames.Description); }
            set { Set(PropertyNames.Description, value); }
        }

        /// <summary>
        /// The session name that is displayed to the user.
        /// </summary>
        [Volatile(PropertyNames.Name)]
        public string Name
        {
            get { return Get<string>(PropertyNames.Name); }
            set { Set(PropertyNames.Name, value); }
        }

        /// <summary>
        /// Holds all the different media streams associated with the session.
        /// </summary>
        [Volatile(PropertyNames.MediaStreams, RelatedPropertyName = Streams.Stream.PropertyNames.Session)]
        public IList<MediaStream> MediaStreams
        {
            get { return Get<IList<MediaStream>>(PropertyNames.MediaStreams); }
            set { Set(PropertyNames.MediaStreams, value); }
        }

        /// <summary>
        /// Holds a list of all "jump cuts" or pauses that happened during the session.
        /// </summary>
        [Volatile(PropertyNames.Pauses, RelatedPropertyName = Pause.PropertyNames.Session)]
        public IList<Pause> Pauses
        {
            get { return Get<IList<Pause>>(PropertyNames.Pauses); }
            set { Set(PropertyNames.Pauses, value); }
        }

        /// <summary>
        /// Holds all the presentation streams (slideshows) that are associated with the session.
        /// </summary>
        [Volatile(PropertyNames.PresentationStreams, RelatedPropertyName = Streams.Stream.PropertyNames.Session)]
        public IList<PresentationStream> PresentationStreams
        {
            get { return Get<IList<PresentationStream>>(PropertyNames.PresentationStreams); }
            set { Set(PropertyNames.PresentationStreams, value); }
        }

        /// <summary>
        /// The relating Folder for this Session.
        /// </summary>
        [Volatile(PropertyNames.Folder, RelatedPropertyName = Folder.PropertyNames.Sessions)]
        public Folder Folder
        {
            get { return Get<Folder>(PropertyNames.Folder); }
            set { Set(PropertyNames.Folder, value); }
        }

        /// <summary>
        /// Overrides the default Initialize() method for Session objects. This adds the specific
        /// ComputedProperties for Session properties that need special methods to calculate their values.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // The end of the session is the latest end among the streams whose timing is known.
            Properties[TimedObjects.AbsolutelyTimedObject.PropertyNames.AbsoluteEnd].SetValue(new ComputedProperty<DateTime>(
                this,
                () =>
                {
                    var streams = this.GetStreamsWithEndpoints();
                    if (!streams.Any())
                    {
                        // With no timed streams, the end falls back to the current UTC time, and
                        // the start does the same. Duration is then close to zero, but it is not
                        // guaranteed to be exactly zero, since the two values are read at
                        // different moments.
                        return DateTime.UtcNow;
                    }

                    return streams.Max(stream => stream.AbsoluteEnd);
                },
                new[] { PropertyNames.MediaStreams, PropertyNames.PresentationStreams }));

            // The start of the session is the earliest start among the timed streams. For example,
            // a stream running from 10:00 to 10:30 and another running from 10:05 to 10:40 give a
            // session of 10:00 to 10:40, which is 40 minutes.
            Properties[TimedObjects.AbsolutelyTimedObject.PropertyNames.AbsoluteStart].SetValue(new ComputedProperty<DateTime>(
                this,
                () =>
                {
                    var streams = this.GetStreamsWithEndpoints();
                    if (!streams.Any())
                    {
                        return DateTime.UtcNow;
                    }

                    return streams.Min(stream => stream.AbsoluteStart);
                },
                new[] { PropertyNames.MediaStreams, PropertyNames.PresentationStreams }));
                        
            // Duration is derived from the computed endpoints and is refreshed when either
            // endpoint changes.
            Properties[TimedObjects.TimedObject.PropertyNames.Duration].SetValue(
                new ComputedProperty<TimeSpan>(
                    this,
                    () => this.AbsoluteEnd - this.AbsoluteStart,
                    new[]
                    {
                        TimedObjects.AbsolutelyTimedObject.PropertyNames.AbsoluteEnd,
                        TimedObjects.AbsolutelyTimedObject.PropertyNames.AbsoluteStart
                    }));
        }

        /// <summary>
        /// Validates that the required folder and name properties are set.
        /// </summary>
        /// <param name="validationHelper">The validation helper for the given validate action</param>
        protected override void Validate(ValidationHelper validationHelper)
        {
            base.Validate(validationHelper);

            validationHelper.IsNotNull(PropertyNames.Folder);
            validationHelper.String(PropertyNames.Name);
        }

        /// <summary>
        /// Gets the streams with endpoints calculated.
        /// </summary>
        /// <returns>The streams with valid presumably calculated endpoints</returns>
        private IEnumerable<Streams.Stream> GetStreamsWithEndpoints()
        {
            // Streams whose Duration or AbsoluteStart was never initialized are excluded, so they
            // cannot pull the session bounds toward default values.
            var streams = this.MediaStreams.Cast<Streams.Stream>().Concat(this.PresentationStreams);
            return
                streams.Where(
                    (stream) =>
                    stream.Properties[TimedObjects.TimedObject.PropertyNames.Duration].Initialized &&
                    stream.Properties[TimedObjects.AbsolutelyTimedObject.PropertyNames.AbsoluteStart].Initialized);
        }

        /// <summary>
        /// Constants that represent property names that are used to access individual properties of
        /// the underlying property collection
        /// </summary>
        public static class PropertyNames
        {
            /// <summary>
            /// A const to access the 'Description' property.
            /// </summary>
            public const string Description = "Session_Description";

            /// <summary>
            /// A const to access the 'Folder' property.
            /// </summary>
            public const string Folder = "Session_Folder";

            /// <summary>
            /// A const to access the 'MediaStreams' property.
            /// </summary>
            public const string MediaStreams = "Session_MediaStreams";

            /// <summary>
            /// A const to access the 'Name' property.
            /// </summary>
            public const string Name = "Session_Name";

            /// <summary>
            /// A const to access the 'Pauses' property.
            /// </summary>
            public const string Pauses = "Session_Pauses";

            /// <summary>
            /// A const to access the 'PresentationStreams' property.
            /// </summary>
            public const string PresentationStreams = "Session_PresentationStreams";
        }
    }
}
