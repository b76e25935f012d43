namespace Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi
{
    /// <summary>
    /// The signed-in user, from GET /me.
    /// </summary>
    public class MyProfileResponse
    {
        public string id { get; set; }

        public string displayName { get; set; }

        public string mail { get; set; }

        public string userPrincipalName { get; set; }
    }
}
