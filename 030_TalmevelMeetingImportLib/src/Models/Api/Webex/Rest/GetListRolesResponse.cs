using System.Collections.Generic;

namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Rest
{
    /// <summary>
    /// Response from the Get List of Roles call.
    /// </summary>
    public class GetListRolesResponse
    {
        /// <summary>
        /// The list of roles the user can attribute to a meeting.
        /// </summary>
        public List<RoleDetail> items { get; set; }

        /// <summary>
        /// Class that encapsulates the attributes detailing the meeting role type.
        /// </summary>
        public class RoleDetail
        {
            /// <summary>
            /// The unique identifier for the role.
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// The display name used for the role.
            /// </summary>
            public string name { get; set; }
        }
    }
}
