using System.Xml.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// This object contains information about the message content
    /// for an email or calendar event sent as part of the granting
    /// process on session or folder.
    /// </summary>
    public class AccessMessage
    {
        /// <summary>
        /// The text to be added to the email or calendar event.
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// Flag indicating whether or not email should be sent
        /// when administrators or owners assign permissions. When no message
        /// is present, an email or calendar event will still be sent to
        /// notify the grantee of the new permissions (if this flag is true).
        /// </summary>
        public bool ShouldSendEmails { get; set; }

        /// <summary>
        /// Flag indicating whether or not a calendar item
        /// should be sent if this is a webcast.
        /// </summary>
        public bool IncludeEvents { get; set; }
    }
}
