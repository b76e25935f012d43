namespace Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi
{
    /// <summary>
    /// A Teams channel; membershipType is "standard", "private" or "shared".
    /// </summary>
    public class Channel
    {
        public string id { get; set; }

        public string displayName { get; set; }

        public string membershipType { get; set; }
    }
}
