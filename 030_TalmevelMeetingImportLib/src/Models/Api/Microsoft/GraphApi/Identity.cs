namespace Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi
{
    /// <summary>
    /// Represents an individual person or application.
    /// This piece of Graph API exchange was redundant for our uses.
    /// /// </summary>
    public class Identity
    {
        /// <summary>
        /// Unique identifier for the identity.
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// Name for the identity.
        /// </summary>
        public string displayName { get; set; }

        /// <summary>
        /// Email for the identity. Might not be populated for users, unlikely to be populated for applications.
        /// </summary>
        public string email { get; set; }
    }
}
