using System;
using System.Collections.Generic;

namespace Talmevel.Data.Public.Keys
{

    /// <summary>
    /// Key that identifies a unique set of filter criteria for an analytics request
    /// </summary>
    public class ScopedAnalyticsKey : IEquatable<ScopedAnalyticsKey>
    {
        /// <summary>
        /// System timestamp property
        /// </summary>
        public DateTime? TimeStamp { get; }

        /// <summary>
        /// Folder property
        /// </summary>
        public Guid? FolderId { get; }

        /// <summary>
        /// User property
        /// </summary>
        public Guid? UserId { get; }

        /// <summary>
        /// Session property
        /// </summary>
        public Guid? SessionId { get; }

        /// <summary>
        /// Defines a key to be used for an entry in a unique recentAnalyticsGrants collection
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="folderId"></param>
        /// <param name="userId"></param>
        /// <param name="sessionId"></param>
        public ScopedAnalyticsKey(DateTime? timeStamp, Guid? folderId, Guid? userId, Guid? sessionId)
        {
            // All four parts may be null; a null part is a distinct key value, not a wildcard.
            TimeStamp = timeStamp;
            FolderId = folderId;
            UserId = userId;
            SessionId = sessionId;
        }

        /// <summary>
        /// Comparison for equality
        /// </summary>
        /// <param name="other"></param>
        /// <returns>true if equal, false if not</returns>
        public bool Equals(ScopedAnalyticsKey other)
        {
            // Compares all four parts, with nulls equal only to nulls; a null argument throws
            // because other is dereferenced.
            return TimeStamp == other.TimeStamp
                && FolderId == other.FolderId
                && UserId == other.UserId
                && SessionId == other.SessionId;
        }
        
        public override bool Equals(object obj)
        {
            var key = obj as ScopedAnalyticsKey;
            return (key != null) && Equals(key);
        }
        
        public override int GetHashCode()
        {
            // Mixes each part into the hash in a fixed order so keys with the same values in
            // different fields usually hash apart.
            var hashCode = 1554276612;

            // Multiplication and addition overflow by design here; unchecked lets them wrap
            // instead of throwing in a checked build.
            unchecked
            {
                hashCode = hashCode * -1521134295 + EqualityComparer<DateTime?>.Default.GetHashCode(TimeStamp);
                hashCode = hashCode * -1521134295 + EqualityComparer<Guid?>.Default.GetHashCode(FolderId);
                hashCode = hashCode * -1521134295 + EqualityComparer<Guid?>.Default.GetHashCode(UserId);
                hashCode = hashCode * -1521134295 + EqualityComparer<Guid?>.Default.GetHashCode(SessionId);
                return hashCode;
            }
        }
    }
}
