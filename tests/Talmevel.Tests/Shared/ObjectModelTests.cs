/*
 * Exercises the object model in memory, with no server: sessions, projects, cuts, pauses, labels,
 * and change-tracked (volatile) properties and collections. AddStream builds one media stream
 * holding one media file, with times counted in seconds from the fixed Start, and links it into a
 * session both ways. The tests check derived timings, change tracking and validation. Some also
 * make a round trip through TalmevelSerializer, which is given the same known types for XSerialize
 * and Deserialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talmevel.Shared;
using Talmevel.Shared.ObjectModel.V1;
using Talmevel.Shared.ObjectModel.V1.Folders;
using Talmevel.Shared.ObjectModel.V1.Projects;
using Talmevel.Shared.ObjectModel.V1.Sessions;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Events;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;
using Xunit;

namespace Talmevel.Tests.Shared
{
    public class ObjectModelTests
    {
        /// <summary>
        /// A fixed UTC origin for every absolute time, so relative starts and durations come out in
        /// whole seconds.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2020, 1, 6, 10, 0, 0, DateTimeKind.Utc);

        private static MediaStream AddStream(Session session, StreamType type, int startSeconds, int seconds)
        {
            // Each media file gets a new GUID location, so no two streams' files share one.
            var stream = new MediaStream
            {
                StreamType = type,
                AbsoluteStart = Start.AddSeconds(startSeconds),
                Duration = TimeSpan.FromSeconds(seconds),
                Session = session,
                MediaFiles = new List<MediaFile> { new MediaFile { Location = Guid.NewGuid() + ".mp4" } },
            };
            // The stream points at the session and is added to its list; the session's start and
            // duration asserted below come from the streams in this list.
            session.MediaStreams.Add(stream);
            return stream;
        }

        [Fact]
        public void Session_TracksChanges_Validates_AndRoundTripsWithKnownTypes()
        {
            var session = new Session { Name = "Week 1", Folder = new Folder { Name = "Lectures" } };
            AddStream(session, StreamType.Primary, 0, 1800);
            AddStream(session, StreamType.Secondary, 300, 2400);

            // The streams run 0–1800 s and 300–2700 s, so the session runs from the earliest start
            // to the latest end: it begins at Start and lasts 2700 s, the 45 minutes asserted.
            Assert.Equal(Start, session.AbsoluteStart);
            Assert.Equal(TimeSpan.FromMinutes(45), session.Duration);

            var changed = new List<string>();
            session.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            session.Name = "Week 2";
            // The property bag keeps the value held before the change as OriginalValue.
            var name = (IVolatileProperty)session.Properties[Session.PropertyNames.Name];
            Assert.True(session.Changed);
            Assert.Equal("Week 1", name.OriginalValue);
            // Exactly one notification, for Name only.
            Assert.Equal(new[] { Session.PropertyNames.Name }, changed);

            Assert.Empty(session.Validate());
            // A name of only whitespace counts as not set.
            session.Name = " ";
            var error = Assert.Single(session.Validate());
            Assert.Equal(Session.PropertyNames.Name, error.PropertyName);
            Assert.Equal(ValidationErrorType.NotSet, error.ErrorType);
            // The valid name is restored so that the copy below validates without errors.
            session.Name = "Week 2";

            var knownTypes = TalmevelObjects.GetKnownTypes(null).ToArray();
            var copy = TalmevelSerializer.Deserialize<Session>(TalmevelSerializer.XSerialize(session, knownTypes), knownTypes);
            Assert.Equal(session.Id, copy.Id);
            Assert.Equal("Week 2", copy.Name);
            Assert.Equal("Lectures", copy.Folder.Name);
            Assert.Equal(2, copy.MediaStreams.Count);
            // Streams in the copy point back to the copy, not to the original session.
            Assert.Same(copy, copy.MediaStreams[1].Session);
            Assert.Equal(session.MediaStreams[0].MediaFiles[0].Location, copy.MediaStreams[0].MediaFiles[0].Location);
            Assert.Equal(TimeSpan.FromMinutes(45), copy.Duration);
            Assert.Empty(copy.Validate());
        }

        [Fact]
        public void ProjectTimeline_AppliesCutsAndSplicedReferences()
        {
            var folder = new Folder { Name = "Lectures" };
            var session = new Session { Name = "Main", Folder = folder };
            var main = AddStream(session, StreamType.Primary, 0, 60);
            var insertSession = new Session { Name = "Intro", Folder = folder };
            var insert = AddStream(insertSession, StreamType.Primary, 0, 20);

            var project = new Project { Name = "Edit", Folder = folder, Session = session };
            // The cut removes 10–15 s of the main stream.
            project.Cuts.Add(new Cut { Project = project, Target = main, RelativeStart = TimeSpan.FromSeconds(10), Duration = TimeSpan.FromSeconds(5) });
            // The 20-second intro session is spliced in at 30 s of the main stream.
            project.ProjectReferences.Add(new ProjectReference
            {
                Project = project,
                Reference = new Project { Name = "Intro", Folder = folder, Session = insertSession },
                ReferenceType = ProjectReferenceType.Splice,
                RelativeStart = TimeSpan.FromSeconds(30),
            });

            // Each element is reduced to its single stream's ID, its offset into that stream and
            // its length, in seconds.
            var segments = project.GetTimeline().TimelineElements
                .Select(element => Tuple.Create(element.Streams.Single().Stream.PublicID, element.Streams.Single().Offset.TotalSeconds, element.Length.TotalSeconds))
                .ToArray();

            // Main 0–10, then 15–30 after the cut, the 20-second insert, then main 30–60: 10 + 15
            // + 20 + 30 = 75 s.
            Assert.Equal(new[]
            {
                Tuple.Create(main.Id, 0.0, 10.0),
                Tuple.Create(main.Id, 15.0, 15.0),
                Tuple.Create(insert.Id, 0.0, 20.0),
                Tuple.Create(main.Id, 30.0, 30.0),
            }, segments);
            Assert.Equal(TimeSpan.FromSeconds(75), project.Duration);
        }

        [Fact]
        public void Project_SessionPauses_StartWhereThePauseFallsInTheSession()
        {
            var folder = new Folder { Name = "Lectures" };
            var session = new Session { Name = "Main", Folder = folder };
            AddStream(session, StreamType.Primary, 0, 600);
            // The pause begins 120 s after the session's only stream starts and lasts 30 s.
            session.Pauses.Add(new Pause { Session = session, AbsoluteStart = Start.AddSeconds(120), Duration = TimeSpan.FromSeconds(30) });
            var project = new Project { Name = "Edit", Folder = folder, Session = session };
            var knownTypes = TalmevelObjects.GetKnownTypes(null).ToArray();
            // The project is checked after a serializer round trip, so the pause has to survive
            // loading.
            var loaded = TalmevelSerializer.Deserialize<Project>(TalmevelSerializer.XSerialize(project, knownTypes), knownTypes);

            // SessionPauses is read from the property bag and yields each pause as a Cut.
            var cut = Assert.Single((IEnumerable<Cut>)loaded.Properties[Project.PropertyNames.SessionPauses].Value);

            // 120 s is the pause's absolute start minus the session's start.
            Assert.Equal(TimeSpan.FromSeconds(120), cut.RelativeStart);
            Assert.Equal(TimeSpan.FromSeconds(30), cut.Duration);
        }

        [Fact]
        public void Cut_WithoutATarget_ReportsItNotSet_InsteadOfThrowing()
        {
            var cut = new Cut { Target = null, Duration = TimeSpan.FromSeconds(5) };

            // A missing target appears as a NotSet validation error on Target.
            Assert.Contains(cut.Validate(), error => error.PropertyName == Cut.PropertyNames.Target && error.ErrorType == ValidationErrorType.NotSet);
        }

        [Fact]
        public void Labels_WithoutDurations_EachRunToTheNextLabel_OrTheStreamEnd()
        {
            var stream = AddStream(new Session { Name = "Main" }, StreamType.Primary, 0, 60);
            // Labels at 0, 10 and 30 s on a 60-second stream, none given a duration.
            var labels = new[] { 0, 10, 30 }.Select(start => new Label { Stream = stream, RelativeStart = TimeSpan.FromSeconds(start) }).ToArray();
            foreach (var label in labels)
            {
                stream.Labels.Add(label);
            }

            // Each label runs to the next label's start, and the last runs to the stream's end: 10
            // − 0, 30 − 10 and 60 − 30.
            Assert.Equal(new[] { 10.0, 20.0, 30.0 }, labels.Select(label => label.Duration.TotalSeconds));
        }

        [Fact]
        public void VolatileProperty_SetValue_WithResetChangeTracking_CountsTheValueAsUnchanged()
        {
            var name = new VolatileProperty<string>(Session.PropertyNames.Name, "Week 1");

            // The true argument resets change tracking, so the new value becomes the baseline.
            name.SetValue("Week 2", true);

            Assert.Equal("Week 2", name.Value);
            Assert.False(name.Changed);
        }

        [Fact]
        public void VolatileCollection_Clear_TracksTheClearedItemsAsDeletedOnly_AndStopsListeningToThem()
        {
            var folder = new Folder { Name = "Lectures" };
            var folders = new VolatileCollection<Folder>("Folders");
            folders.Add(folder);
            // Clearing an item that was added after tracking began leaves it only in DeletedItems,
            // not in AddedItems.
            folders.Clear();

            var changed = new List<string>();
            folders.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            // Renaming the cleared folder must raise no PropertyChanged on the collection.
            folder.Name = "Seminars";

            Assert.Empty(folders.AddedItems);
            Assert.Equal(new[] { folder }, folders.DeletedItems);
            Assert.Empty(changed);
        }

        [Fact]
        public void MediaFile_MakeRemote_ClonesTheTrackedValues_ThroughTheBinaryFormatter()
        {
            var file = new MediaFile(Guid.NewGuid() + ".mp4");
            var stream = new MediaStream { AbsoluteStart = Start, Duration = TimeSpan.FromSeconds(60), MediaFiles = new List<MediaFile> { file } };
            file.MediaStream = stream;
            file.VideoContents = new List<VideoFileContent> { new VideoFileContent { MediaFile = file, Duration = TimeSpan.FromSeconds(59) } };

            // The copy gets the new location and keeps the Id, but not the link to the stream.
            MediaFile remote = file.MakeRemote("bucket/" + file.Location);

            Assert.Equal(file.Id, remote.Id);
            Assert.Null(remote.MediaStream);
            Assert.Equal(TimeSpan.FromSeconds(59), remote.VideoContents[0].Duration);
            // Changing the copy's content marks the copy changed and leaves the original's 59 s,
            // so the contents were copied, not shared.
            remote.VideoContents[0].Duration = TimeSpan.FromSeconds(1);
            Assert.True(remote.VideoContents[0].Changed);
            Assert.Equal(TimeSpan.FromSeconds(59), file.VideoContents[0].Duration);
        }
    }
}
