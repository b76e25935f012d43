/*
 * Checks the mappings between public EventType values and EventTargetType values. One event type
 * may map to several targets, and every target of a type must map back to that type. Some targets
 * have no event type at all.
 */
using System;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Models;
using Xunit;

namespace Talmevel.Tests.Data
{
    public class EventTypeMappingTests
    {
        [Fact]
        public void EventTypes_MapToTargetTypesAndBack()
        {
            // Label is a case with two targets.
            Assert.Equal(new[] { EventTargetType.SessionLabel, EventTargetType.StreamLabel }, EventType.Label.ToEventTargetType());
            // Iterates every defined value, so an EventType whose targets do not map back to it
            // fails here.
            foreach (EventType type in Enum.GetValues(typeof(EventType)))
            {
                foreach (var target in type.ToEventTargetType())
                {
                    Assert.Equal(type, target.ToEventType());
                }
            }

            Assert.Null(EventTargetType.ExternalCaption.ToEventType());
            // An array with no mappable target gives null, while in a mixed array the unmappable
            // entries are skipped.
            Assert.Null(new[] { EventTargetType.Caption }.ToEventTypeArray());
            Assert.Equal(new[] { EventType.Note }, new[] { EventTargetType.Note, EventTargetType.Caption }.ToEventTypeArray());
            // A value outside the defined enum throws ArgumentException.
            Assert.Throws<ArgumentException>(() => ((EventType)99).ToEventTargetType());
        }

        [Fact]
        public void RequiresStream_ForStreamRelativeTypesOnly()
        {
            Assert.True(EventType.Caption.RequiresStream());
            Assert.False(EventType.Bookmark.RequiresStream());
            // DefaultThumbnail does not require a stream but may have one.
            Assert.False(EventType.DefaultThumbnail.RequiresStream());
            Assert.True(EventType.DefaultThumbnail.CanHaveStream());
        }
    }
}
