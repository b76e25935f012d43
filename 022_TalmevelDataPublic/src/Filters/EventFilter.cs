/*
 * Carries event query criteria: optional session, stream and user Guids, a table-of-contents flag,
 * event types, a channel string, and flags for inactive and hidden events.
 */
using Talmevel.Data.Public.Models;
using System;
using System.Collections.Generic;

namespace Talmevel.Data.Public.Filters
{
    public class EventFilter
    {
        public Guid? IsInSession { get; set; }

        public bool IsTocEntry { get; set; }
        
        public IEnumerable<EventType> EventTypes { get; set; }

        public string Channel { get; set; } // [ChannelName].[SharePointId]

        public Guid? InStream { get; set; }

        public Guid? UserId { get; set; }

        public bool ReturnInactiveItems { get; set; }

        public bool IncludeHiddenEvents { get; set; }
    }
}
