namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    /// <summary>
    /// A Zoom user, from GET /users/{userId}; property names match the JSON field names.
    /// </summary>
    public class UserInfo
    {
        public string id { get; set; }

        public string first_name { get; set; }

        public string last_name { get; set; }

        public string email { get; set; }

        public int type { get; set; }

        public string account_id { get; set; }
    }
}
