using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container for information on an attendee of a Zoom session
    /// </summary>
    public class SessionMeetingParticipant
    {
        /// <summary>
        /// All members are plain, unvalidated strings and ids. UserId is nullable, so a participant
        /// need not resolve to a user.
        /// </summary>
        public Guid SessionId { get; set; }

        public string ParticipantEmailAddress { get; set; }

        public string ParticipantExternalId { get; set; }

        public Guid? UserId { get; set; }

        public string UserFirstName { get; set; }

        public string UserLastName { get; set; }

        public string UserKey { get; set; }
    }
}
