using Talmevel.Data.Public.Attributes;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Special types of session lists that are supported by the platform, and can be queried via the client.
    /// </summary>
    public enum SessionListSpecialType
    {
        /// <summary>
        /// No special list; the query runs as a normal session list.
        /// </summary>
        None,

        /// <summary>
        /// The standard homepage. Only shows content that meets the special home page criteria.
        /// </summary>
        HomePage,

        /// <summary>
        /// Shows all sessions that are published but are not eligible to be placed on the homepage due to missing a target.
        /// </summary>
        HomePageUnpublished,
    }

    /// <summary>
    /// Fixed numbers; Live and Archived were placed after Complete.
    /// </summary>
    public enum SessionStatus
    {
        /// <summary>
        /// Created is 0, the default for an unset field.
        /// </summary>
        Created = 0,
        Scheduled = 1,
        Recording = 2,
        Processing = 3,
        Complete = 4,
        Live = 5,
        Archived = 6
    }
}
