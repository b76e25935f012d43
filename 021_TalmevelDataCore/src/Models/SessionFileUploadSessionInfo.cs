using Talmevel.Common;
using System;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents the simple object model of a session that a file is being uploaded to
    /// </summary>
    public class SessionFileUploadSessionInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sessionID">the sqlite database row id for the session</param>
        /// <param name="sessionPublicID">the globally unique public id for the session</param>
        /// <param name="securableID">the sqlite database row id to security resource token for the session</param>
        public SessionFileUploadSessionInfo(int sessionID, Guid sessionPublicID, long? securableID)
        {
            // Both checks run before any field is set, so a bad argument leaves no half-built
            // object.
            ChkArg.IsNotNull(securableID, "securableID");
            ChkArg.IsNotGuidEmpty(sessionPublicID, "sessionPublicID");

            this.SessionID = sessionID;
            this.SessionPublicID = sessionPublicID;
            // Value cannot throw here, because the null case was rejected above.
            this.SecurableID = securableID.Value;
        }

        /// <summary>
        /// Gets the session id
        /// </summary>
        public int SessionID { get; set; }

        /// <summary>
        /// Gets the session public id
        /// </summary>
        public Guid SessionPublicID { get; set; }

        /// <summary>
        /// Gets the securable id
        /// </summary>
        public long SecurableID { get; set; }
    }
}
