/*
 * Builds timelines from sessions of streams and checks how a cut, an inserted timeline from
 * another session and Finish change the playback elements. It also checks how playback offsets map
 * to absolute times and back, and how Finish moves a leading slide. A last test checks that an
 * event reference survives DataContract serialization. Stream and Session fill the long factory
 * and constructor argument lists with nulls and empty arrays. Only the session, the stream type
 * and the start and end times in UTC seconds are given.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Data;
using Talmevel.Data.Core.Models;
using Talmevel.Shared.Helpers;
using Talmevel.Shared.ObjectModel.V1.Projects.Timelines;
using Xunit;

namespace Talmevel.Tests.Data
{
    public class TimelineTests
    {
        /// <summary>
        /// Each call gets a fresh stream id; end goes in the fourth argument and start in the
        /// seventh.
        /// </summary>
        private static TimelineStream Stream(Guid session, StreamType type, double start, double end) =>
            TimelineStream.CreateStream(false, null, null, end, null, null, start, null, Guid.NewGuid(), session, null, type, null, null);

        /// <summary>
        /// The session takes its id from the first stream and its start from the earliest stream
        /// start, with no cuts, playback properties or references.
        /// </summary>
        private static TimelineSession Session(params TimelineStream[] streams) =>
            new TimelineSession(streams[0].SessionPublicId, null, new TimelineCut[0], new TimelinePlaybackProperty[0], new TimelineReference[0], streams, streams.Min(s => s.StartTime), false);

        [Fact]
        public void CutInsertAndFinish_GiveThePlaybackTimeline()
        {
            var sessionId = Guid.NewGuid();
            // A 60 s primary from t=1000 and a secondary from 1010 to 1040.
            var primary = Stream(sessionId, StreamType.Primary, 1000, 1060);
            var timeline = new Timeline(Session(primary, Stream(sessionId, StreamType.Video, 1010, 1040)), false);
            // The secondary splits the primary into 10 s before it, 30 s under it and 20 s after
            // it.
            Assert.Equal(new[] { 10.0, 30, 20 }, timeline.TimelineElements.Select(e => e.Length.TotalSeconds));

            // A session cut of 20..25 s; a second session's 5 s primary inserted at 10 s.
            timeline.Cut(TimelineCut.CreateSessionCut(5, 20, Guid.NewGuid()));
            var otherId = Guid.NewGuid();
            var other = Stream(otherId, StreamType.Primary, 5000, 5005);
            timeline.Insert(TimeSpan.FromSeconds(10), new Timeline(Session(other), false));
            // Cut elements are still listed here. The sequence is 10, the inserted 5, then the
            // secondary's span split at the cut into 10, the cut 5 and 15, then the final 20.
            Assert.Equal(new[] { 10.0, 5, 10, 5, 15, 20 }, timeline.TimelineElements.Select(e => e.Length.TotalSeconds));

            timeline.Finish(new TimelineOptions(), null);
            // Finish drops the 5 s cut element, leaving 10 + 5 + 10 + 15 + 20 = 60 s of playback.
            Assert.Equal(new[] { 10.0, 5, 10, 15, 20 }, timeline.TimelineElements.Select(e => e.Length.TotalSeconds));

            Assert.True(timeline.TryGetAbsoluteTime(TimeSpan.FromSeconds(12), out DateTime inserted));
            // 12 s of playback falls 2 s into the inserted element, whose session starts at 5000.
            Assert.Equal(TimeHelpers.UtcSecondsToDateTime(5002.0), inserted);
            // 27 s of playback: 10 + 5 inserted + 10, then 2 s into the part after the cut (primary at 25 s).
            Assert.True(timeline.TryGetAbsoluteTime(TimeSpan.FromSeconds(27), out DateTime afterCut));
            Assert.Equal(TimeHelpers.UtcSecondsToDateTime(1027.0), afterCut);
            // An offset equal to the 60 s length is refused, so the end of the timeline is
            // exclusive.
            Assert.False(timeline.TryGetAbsoluteTime(TimeSpan.FromSeconds(60), out _));

            // Mapping 1027 back lands on the same 27 s, because that instant lies outside the cut.
            Assert.True(timeline.TryGetRelativeTime(TimeHelpers.UtcSecondsToDateTime(1027.0), out TimeSpan relative));
            Assert.Equal(TimeSpan.FromSeconds(27), relative);
        }

        [Fact]
        public void Finish_MovesALeadingSlideToItsSessionStart_AndLengthensItByTheShift()
        {
            var sessionId = Guid.NewGuid();
            var streamId = Guid.NewGuid();
            // A slide 10 s into a 60 s primary: it runs 50 s, then is moved to 0 s and so runs 60 s.
            var slide = TimelineEvent.Create(new Event
            {
                Time = 1010,
                PublicID = Guid.NewGuid(),
                ExtendedProperties = new Event.EventExtendedProperties
                {
                    EventTargetType = Talmevel.Data.EventTargetType.Slide, EventTargetId = Guid.NewGuid(),
                    SessionId = sessionId, StreamId = streamId, StreamStartTime = 1000,
                },
            });
            // The slide goes into the primary's event array and shares its stream and session ids.
            var primary = TimelineStream.CreateStream(false, null, null, 1060, null, null, 1000, new[] { slide }, streamId, sessionId, null, StreamType.Primary, null, null);
            var timeline = new Timeline(Session(primary), false);

            timeline.Finish(new TimelineOptions(), null);

            var leading = Assert.Single(timeline.TimelineEvents);
            // The time is measured from the start of the primaries, so zero is the session start.
            Assert.Equal(TimeSpan.Zero, leading.TimelineTimeRelativeToPrimaries);
            Assert.Equal(TimeSpan.FromSeconds(60), leading.TimelineDuration);
        }

        [Fact]
        public void EventReference_KeepsItsEventThroughTheDataContract()
        {
            var id = Guid.NewGuid();
            // The reference pairs the event with a timeline offset of 10 s.
            var reference = new TimelineEventReference(new Event { Time = 1010, Caption = "Intro", PublicID = id, ExtendedProperties = new Event.EventExtendedProperties() }, TimeSpan.FromSeconds(10));

            var serializer = new DataContractSerializer(typeof(TimelineEventReference));
            var buffer = new MemoryStream();
            serializer.WriteObject(buffer, reference);
            // The buffer is rewound so the serializer reads from the start of what was just
            // written.
            buffer.Position = 0;
            var read = (TimelineEventReference)serializer.ReadObject(buffer);

            // The object read back is a new instance, so its fields are compared one by one.
            Assert.Equal(id, read.Reference.PublicID);
            Assert.Equal("Intro", read.Reference.Caption);
            Assert.Equal(1010, read.Reference.Time);
        }
    }
}
