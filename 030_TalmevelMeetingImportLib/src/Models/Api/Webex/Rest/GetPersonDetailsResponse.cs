using System.Collections.Generic;

namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Rest
{
    /// <summary>
    /// Response for the get person query.
    /// </summary>
    public class GetPersonDetailsResponse
    {
        /// <summary>
        /// The people identifier that was queried.
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// List of identities for that user.
        /// </summary>
        public List<string> emails { get; set; }

        /// <summary>
        /// List of ids for user roles in the of uri style of identifiers e.g. ciscospark://us/ROLE/id_compliance_officer
        /// </summary>
        public List<string> roles { get; set; }
    }
}
