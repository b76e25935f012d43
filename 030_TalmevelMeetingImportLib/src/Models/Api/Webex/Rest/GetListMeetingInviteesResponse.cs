using System.Collections.Generic;

namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Rest
{
    /// <summary>
    /// Response from the Get List of Meeting Invitees.
    /// </summary>
    public class GetListMeetingInviteesResponse
    {
        /// <summary>
        /// List of meeting invitees.
        /// </summary>
        public List<MeetingInvitee> items { get; set; }

        /// <summary>
        /// Representation of a the meeting invitee received from the rest/api response.
        /// /// </summary>
        public class MeetingInvitee
        {
            /// <summary>
            /// The meeting invitee email, only populated if the invitee matches a webex user id - external attendee are not resolved.
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// The Meeting invitee email.
            /// </summary>
            public string email { get; set; }

            /// <summary>
            /// The meeting invitee display name.
            /// </summary>
            public string displayName { get; set; }
        }
    }
}
