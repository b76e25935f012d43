/*
 * Wraps the array of teams returned under the value key.
 */
using Newtonsoft.Json;

namespace Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi
{
    public class JoinedTeamsResponse
    {
        public TeamsGroup[] value { get; set; }
    }
}
