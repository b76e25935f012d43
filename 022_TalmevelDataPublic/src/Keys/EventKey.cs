/*
 * Identifies an event by session, optional stream, type and event id; each constructor checks
 * through ChkArg that the stream argument suits the type, while equality and hashing rest on
 * EventId alone.
 */
using Talmevel.Common;
using Talmevel.Data.Public.Models;

using System;

namespace Talmevel.Data.Public.Keys
{
    public class EventKey : IEquatable<EventKey>
    {
        public Guid EventId { get; private set; }
        public Guid? StreamId { get; private set; }
        public Guid SessionId { get; private set; }
        public EventType Type { get; private set; }

        public EventKey(Guid sessionId, EventType type, Guid eventId)
        {
            // A type for which RequiresStream is true is rejected here, since this constructor
            // leaves StreamId null.
            ChkArg.IsFalse(type.RequiresStream(), "The supplied event type requires a stream reference. Use the stream constructor.");

            this.SessionId = sessionId;
            this.Type = type;
            this.EventId = eventId;
        }

        public EventKey(Guid sessionId, Guid? streamId, EventType type, Guid eventId)
        {
            // A null streamId passes for any type; a non-null one passes only when CanHaveStream
            // holds for the type.
            ChkArg.IsTrue(
                !streamId.HasValue || type.CanHaveStream(),
                "The supplied event type does not require a stream reference. Use the other constructor or pass null into this constructor.");

            this.SessionId = sessionId;
            this.StreamId = streamId;
            this.Type = type;
            this.EventId = eventId;
        }

        #region IEquatable<EventKey> Members

        public bool Equals(EventKey other)
        {
            return this.EventId == other.EventId;
        }

        #endregion

        public override bool Equals(object obj)
        {
            EventKey otherEventKey = obj as EventKey;
            // The as cast gives null for null or non-EventKey objects, so those return false
            // before the typed overload runs.
            return (otherEventKey != null) && Equals(otherEventKey);
        }

        public override int GetHashCode()
        {
            // Hashing only EventId keeps equal keys in the same hash bucket, matching Equals.
            return this.EventId.GetHashCode();
        }
    }
}
