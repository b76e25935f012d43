/*
 * Checks that the caption and slide event models keep an Event's data when converted from the
 * generic Event and, for captions, when converted back.
 */
using System;
using Talmevel.Data.Core.Models;
using Xunit;

namespace Talmevel.Tests.Data
{
    public class EventModelTests
    {
        [Fact]
        public void Caption_WithOnlyAnAbsoluteTime_KeepsItWhenSavedBack()
        {
            // No stream start time, so the caption holds the event's time as AbsoluteSeconds.
            var caption = Caption.EventToCaption(new Event { Time = 1090, Data = "Hello", ExtendedProperties = new Event.EventExtendedProperties() });

            // Converting back must give the same time of 1090, not a value shifted by the missing
            // start time.
            Assert.Equal(1090, caption.ToEvent().Time);
        }

        [Fact]
        public void SlideEvent_FromAnEvent_KeepsItsSessionAndUserDetails()
        {
            var sessionId = Guid.NewGuid();
            // Time is 1010 with a SessionStartTime of 1000; only the session id, start time and
            // user key are checked as carried across.
            var slide = SlideEvent.EventToSlideEvent(new Event
            {
                Time = 1010,
                ExtendedProperties = new Event.EventExtendedProperties { SessionId = sessionId, SessionStartTime = 1000, UserKey = "jdoe" },
            });

            Assert.Equal(sessionId, slide.ExtendedProperties.SessionId);
            Assert.Equal(1000, slide.ExtendedProperties.SessionStartTime);
            Assert.Equal("jdoe", slide.ExtendedProperties.UserKey);
        }
    }
}
