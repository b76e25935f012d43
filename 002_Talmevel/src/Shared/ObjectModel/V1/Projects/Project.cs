using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Talmevel.Shared.ObjectModel.V1.LazyLoaded;
using Talmevel.Shared.ObjectModel.V1.Projects.PlaybackProperties;
using Talmevel.Shared.ObjectModel.V1.Projects.Timelines;
using Talmevel.Shared.ObjectModel.V1.Sessions;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;

namespace Talmevel.Shared.ObjectModel.V1.Projects
{
    /// <summary>
    /// Project containing information needed to create a modified Session.  Playback type properties apply to the
    /// Session as a whole, while timeline type properties, such as cuts and project references must reference the
    /// original session timeline.
    /// </summary>
    [TalmevelObject(TalmevelObjectType.Project)]
    [DataContract(IsReference = true)]
    public class Project : UserCreatedObject
    {
        /// <summary>
        /// A list of Comments associated with this Project for collaboration work
        /// </summary>
        [Volatile(PropertyNames.Comments, RelatedPropertyName = Comment.PropertyNames.Project)]
        public IList<Comment> Comments
        {
            get { return Get<IList<Comment>>(PropertyNames.Comments); }
            set { Set(PropertyNames.Comments, value); }
        }

        /// <summary>
        /// A list of Cuts which are used to modify the timeline of this Project
        /// </summary>
        [Volatile(PropertyNames.Cuts, RelatedPropertyName = Cut.PropertyNames.Project)]
        public IList<Cut> Cuts
        {
            get { return Get<IList<Cut>>(PropertyNames.Cuts); }
            set { Set(PropertyNames.Cuts, value); }
        }

        /// <summary>
        /// A string that describes the Project; defaults to the description of the original session
        /// </summary>
        [Volatile(PropertyNames.Description, DefaultValuePropertyName = PropertyNames.SessionDescription)]
        public string Description
        {
            get { return Get<string>(PropertyNames.Description); }
            set { Set(PropertyNames.Description, value); }
        }

        /// <summary>
        /// The duration of the Project
        /// </summary>
        [Volatile(PropertyNames.Duration)]
        public TimeSpan Duration
        {
            get { return Get<TimeSpan>(PropertyNames.Duration); }
        }

        /// <summary>
        /// The folder that contains the Project
        /// </summary>
        [Volatile(PropertyNames.Folder, RelatedPropertyName = Folders.Folder.PropertyNames.Projects)]
        public Folders.Folder Folder
        {
            get { return Get<Folders.Folder>(PropertyNames.Folder); }
            set { Set(PropertyNames.Folder, value); }
        }

        /// <summary>
        /// A name which is used to identify the Project
        /// </summary>
        [Volatile(PropertyNames.Name)]
        public string Name
        {
            get { return Get<string>(PropertyNames.Name); }
            set { Set(PropertyNames.Name, value); }
        }

        /// <summary>
        /// This contains a list of Notes that are associated with this project in the notes window 
        /// </summary>
        [Volatile(PropertyNames.Notes, RelatedPropertyName = Note.PropertyNames.Project)]
        public IList<Note> Notes
        {
            get { return Get<IList<Note>>(PropertyNames.Notes); }
            set { Set(PropertyNames.Notes, value); }
        }

        /// <summary>
        /// A list of pieces of information that relate to how the project is played (like volume settings)
        /// </summary>
        [Volatile(PropertyNames.PlaybackProperties, RelatedPropertyName = PlaybackProperty.PropertyNames.Project)]
        public IList<PlaybackProperty> PlaybackProperties
        {
            get { return Get<IList<PlaybackProperty>>(PropertyNames.PlaybackProperties); }
            set { Set(PropertyNames.PlaybackProperties, value); }
        }

        /// <summary>
        /// A list of the Project References that make up the timeline of the project.  A Project Reference can be simply another
        /// project, or a project that is referenced at a certain project either as a layer or as a splice.  Within
        /// a reference project the timeline is calculated by excluding any cuts that overlap with the repetition range,
        /// and then working back from the repeated project to reconstruct a timeline for it using the same algorithm
        /// that is being used for the original project.
        /// </summary>
        [Volatile(PropertyNames.ProjectReferences, RelatedPropertyName = ProjectReference.PropertyNames.Project)]
        public IList<ProjectReference> ProjectReferences
        {
            get { return Get<IList<ProjectReference>>(PropertyNames.ProjectReferences); }
            set { Set(PropertyNames.ProjectReferences, value); }
        }

        /// <summary>
        /// The original session that is the basis for this project
        /// </summary>
        [Volatile(PropertyNames.Session)]
        public Session Session
        {
            get { return Get<Session>(PropertyNames.Session); }
            set { Set(PropertyNames.Session, value); }
        }

        /// <summary>
        /// The original session description used to calculate the default project description
        /// </summary>
        [Volatile(PropertyNames.SessionDescription)]
        private string SessionDescription
        {
            get { return Get<string>(PropertyNames.SessionDescription); }
        }

        /// <summary>
        /// The original session pauses object used to calculate the session duration
        /// </summary>
        [Volatile(PropertyNames.SessionPauses)]
        private IList<Cut> SessionPauses
        {
            get { return Get<IList<Cut>>(PropertyNames.SessionPauses); }
        }

        /// <summary>
        /// Constructs a Timeline which reflects the Project's timeline modifications and finalizes it.
        /// </summary>
        /// <param name="eventTypes">
        /// Determines which types of events should be generated in the underlying Streams.  Only EventTypes specified
        /// in this array will be finalized and returned.  If null is supplied for this parameter all events on all
        /// streams will be finalized.
        /// </param>
        /// <returns>A timeline generated from the project object.</returns>
        public Timeline GetTimeline(TalmevelObjectType[] eventTypes = null)
        {
            // The timeline is built with this project's own cuts, playback properties and
            // references applied, so the finalized result reflects the edited project rather than
            // the raw session.
            var timeline = GetUnFinalizedTimeline(true);
            // Finishing is the step that restricts the generated events to the requested types; a
            // null array finishes every event on every stream, while an empty array finishes none.
            timeline.Finish(eventTypes);
            return timeline;
        }

        /// <summary>
        /// Handles default initialization for project properties
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Exposed as a computed value, so the description default follows the session, and it
            // is recalculated when either the Session reference or the session's own Description
            // changes.
            Properties[PropertyNames.SessionDescription].SetValue(
                new ComputedProperty<string>(
                    this,
                    () => Session.Description,
                    new[] { PropertyNames.Session, Session.PropertyNames.Description }));

            // Each session pause is projected into a Cut owned by this project. RelativeStart is
            // taken against the session's start. For example, a pause that started 10 minutes
            // into the session gets a RelativeStart of 10 minutes.
            Properties[PropertyNames.SessionPauses].SetValue(
                new ComputedProperty<IEnumerable<Cut>>(
                    this,
                    () => Session.Pauses.Select((pause) => new Cut
                                                   {
                                                       CreatorInformation = pause.CreatorInformation,
                                                       Duration = pause.Duration,
                                                       Project = this,
                                                       RelativeStart = pause.AbsoluteStart - Session.AbsoluteStart
                                                   }),
                    new[] { PropertyNames.Session, Session.PropertyNames.Pauses }));

            // Duration has no setter, so it is only ever derived. It is recomputed when cuts, the
            // session or the project references change. Changes to PlaybackProperties are not in
            // the dependency list.
            Properties[PropertyNames.Duration].SetValue(new ComputedProperty<TimeSpan>(this,
                () =>
                {
                    // An empty event-type array builds and finishes the full edited timeline
                    // without finalizing any stream events, because only the element lengths are
                    // needed here.
                    var timeline = this.GetTimeline(new TalmevelObjectType[0]);

                    // The lengths are summed in seconds as doubles. For example, elements of 90 s
                    // and 30.5 s give a Duration of 120.5 s.
                    var totalSeconds = timeline.TimelineElements.Sum(timelineElement => timelineElement.Length.TotalSeconds);

                    return TimeSpan.FromSeconds(totalSeconds);
                },
                new[]
                        {
                            PropertyNames.Cuts,
                            PropertyNames.Session,
                            PropertyNames.ProjectReferences
                        }));
        }

        /// <summary>
        /// Validates that the required folder, name and session properties are set.
        /// </summary>
        /// <param name="validationHelper">The validation helper for the given validate action</param>
        protected override void Validate(ValidationHelper validationHelper)
        {
            // These rules are in addition to whatever the base UserCreatedObject validation
            // requires.
            base.Validate(validationHelper);
            
            validationHelper.IsNotNull(PropertyNames.Folder);
            validationHelper.String(PropertyNames.Name);
            validationHelper.IsNotNull(PropertyNames.Session);
        }

        /// <summary>
        /// Generates a timeline for this Project optionally using the timeline modifications saved with this Project.
        /// </summary>
        /// <param name="useProjectTimelineModifications">Flag which determines whether the timeline modifications
        /// defined with this Project should be used to generate a timeline.</param>
        /// <returns>A Timeline which represents the content represented by this Project modified or unmodified by the
        /// Project's timeline modifications.</returns>
        private Timeline GetUnFinalizedTimeline(bool useProjectTimelineModifications)
        {
            // When the flag is false, the plain session timeline is returned with no playback
            // properties, cuts or references applied.
            var timeline = new Timeline(this.Session);

            if (useProjectTimelineModifications)
            {
                // Playback properties apply to the whole session, so they are set before any cuts
                // or references change the layout.
                foreach (var playbackProperty in this.PlaybackProperties)
                {
                    timeline.Set(playbackProperty);
                }

                // Use a dictionary to ensure we don't generate multiple Timeline objects representing reference
                // projects.
                var referenceTimelines =
                    this.ProjectReferences.ToDictionary(
                        reference => reference,
                        reference => reference.Reference.GetUnFinalizedTimeline(reference.ConsiderReferenceTimeline),
                        new TalmevelObjectComparer<ProjectReference>());

                // Cuts must be applied after every reference timeline exists in the dictionary. A
                // cut aimed at a ProjectReference that is not in this project's list throws a
                // KeyNotFoundException from the indexer.
                foreach (var cut in this.Cuts)
                {
                    // If there is a cut targeted to a reference project, apply the cut to the reference project, not
                    // this Timeline.
                    if (cut.Target != null && cut.Target is ProjectReference)
                    {
                        // Lookup uses TalmevelObjectComparer, so the cut's target only needs to
                        // match a listed reference by that comparer, not by object identity.
                        referenceTimelines[(ProjectReference)cut.Target].Cut(cut);
                    }
                    else
                    {
                        // Cuts with no target, or with a target that is not a ProjectReference,
                        // apply to this project's own timeline.
                        timeline.Cut(cut);
                    }
                }

                // Start with the project references that are last in time and work backwards to the first ones.  This
                // order takes precedence over overlapping intervals (the later ones will hide or grey out the earlier
                // ones).  In the unlikely case of two reference projects starting at exactly the same time, the order
                // listed in the list of reference projects takes precedence.
                var orderedReferenceTimelines = referenceTimelines.Reverse().OrderByDescending(
                    referenceTimeline => referenceTimeline.Key.RelativeStart).ToArray();

                // Because the later references are inserted first, each splice point stays
                // measured on the timeline before earlier splices shift it.
                foreach (var referenceTimeline in orderedReferenceTimelines)
                {
                    switch (referenceTimeline.Key.ReferenceType)
                    {
                        case ProjectReferenceType.Splice:
                            timeline.Insert(referenceTimeline.Key.RelativeStart, referenceTimeline.Value);
                            break;
                        case ProjectReferenceType.Layer:
                            timeline.Layer(referenceTimeline.Key.RelativeStart, referenceTimeline.Value);
                            break;
                        default:
                            // Any ReferenceType outside Splice and Layer aborts the whole timeline
                            // build rather than being skipped.
                            throw new NotSupportedException("ProjectReferenceType");
                    }
                }
            }

            return timeline;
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
            public const string Description = "Project_Description";

            /// <summary>
            /// A const to access the 'Duration' property.
            /// </summary>
            public const string Duration = "Project_Duration";

            /// <summary>
            /// A const to access the 'Name' property.
            /// </summary>
            public const string Name = "Project_Name";

            /// <summary>
            /// A const to access the 'Comments' property.
            /// </summary>
            public const string Comments = "Project_Comments";

            /// <summary>
            /// A const to access the 'Cuts' property.
            /// </summary>
            public const string Cuts = "Project_Cuts";

            /// <summary>
            /// A const to access the 'Folder' property.
            /// </summary>
            public const string Folder = "Project_Folder";

            /// <summary>
            /// A const to access the 'Notes' property.
            /// </summary>
            public const string Notes = "Project_Notes";

            /// <summary>
            /// A const to access the 'PlaybackProperties' property.
            /// </summary>
            public const string PlaybackProperties = "Project_PlaybackProperties";

            /// <summary>
            /// A const to access the 'ProjectReferences' property.
            /// </summary>
            public const string ProjectReferences = "Project_ProjectReferences";

            /// <summary>
            /// A const to access the 'Session' property.
            /// </summary>
            public const string Session = "Project_Session";

            /// <summary>
            /// A const to access the 'SessionDescription' property.
            /// </summary>
            public const string SessionDescription = "Project_SessionDescription";

            /// <summary>
            /// A const to access the 'SessionPauses' property.
            /// </summary>
            public const string SessionPauses = "Project_SessionPauses";
        }

    }
}
