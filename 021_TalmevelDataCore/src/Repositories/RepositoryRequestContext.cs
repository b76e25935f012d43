using Talmevel.Shared.Helpers;
using System;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Represents additional context that may be needed for repository methods.  This context may contain
    /// things such as user credentials and security tokens.
    /// </summary>
    public class RepositoryRequestContext
    {
        /// <summary>
        /// Creates a repository request context for a logged in user.
        /// </summary>
        /// <param name="userLoginName">The username (ExternalEntity.UserKey) for the user.</param>
        /// <param name="siteName">The name of the site being requested.</param>
        /// <param name="automaticallyUpdateSessionProcessingState">true if repository write operations should automatically indicate to the
        /// client that a session needs its processing updated</param>
        /// <returns>A request context that represents a logged in user.</returns>
        public static RepositoryRequestContext CreateForLoggedInUser(
            string userLoginName,
            string siteName,
            bool automaticallyUpdateSessionProcessingState = true)
        {
            // The request time is taken when the context is built, not when the repository call
            // runs, so a reused context keeps its first timestamp.
            return new RepositoryRequestContext(siteName, true, userLoginName, DateTime.UtcNow, automaticallyUpdateSessionProcessingState);
        }

        /// <summary>
        /// Creates a repository request context for an anonymous (or unauthenticated) user.
        /// </summary>
        /// <param name="siteName">The name of the site being requested.</param>
        /// <param name="automaticallyUpdateSessionProcessingState">true if repository write operations should automatically indicate to the
        /// client that a session needs its processing updated</param>
        /// <returns>A request context that represents an anonymous user.</returns>
        public static RepositoryRequestContext CreateForAnoymousUser(string siteName, bool automaticallyUpdateSessionProcessingState = true)
        {
            // Passes a null user key, which keeps the rule that only authenticated contexts have a
            // UserKey.
            return new RepositoryRequestContext(siteName, false, null, DateTime.UtcNow, automaticallyUpdateSessionProcessingState);
        }

        /// <summary>
        /// Gets a value indicating whether or not the request is logged in or anonymous.  True for logged in users, false for anonymous users.
        /// </summary>
        public bool IsAuthenticated { get; private set; }

        /// <summary>
        /// Gets the name of the site being requested.
        /// </summary>
        public string SiteName { get; private set; }

        /// <summary>
        /// Gets the user who is submitting the context.  If the request is authenticated this will always be non-null.
        /// Otherwise it will be null.
        /// </summary>
        public string UserKey { get; private set; }

        /// <summary>
        /// Gets the time that the request was received by the web client
        /// </summary>
        public DateTime RequestUtcTime { get; private set; }

        /// <summary>
        /// Gets the time that the request was received by the web client, in seconds.
        /// </summary>
        public double RequestUtcFileTime
        {
            get
            {
                // Derived on every read from RequestUtcTime, so it always agrees with that
                // property.
                return TimeHelpers.ToSeconds(RequestUtcTime);
            }
        }

        /// <summary>
        /// An optional context to be passed for situations where the web client has additional information
        /// that it would like to pass to the repository layer.
        /// </summary>
        public object AdditionalContext { get; set; }

        /// <summary>
        /// Settable after creation, unlike the identity fields, so one context can switch this
        /// behaviour for a single write.
        /// </summary>
        public bool AutomaticallyUpdateSessionProcessingState { get; set; }

        /// <summary>
        /// Private so the factories alone decide how IsAuthenticated and UserKey are paired.
        /// </summary>
        private RepositoryRequestContext(
            string siteName,
            bool isAuthenticated,
            string userKey,
            DateTime requestUtcTime,
            bool automaticallyUpdateSessionProcessingState)
        {
            this.UserKey = userKey;
            this.SiteName = siteName;
            this.IsAuthenticated = isAuthenticated;
            this.RequestUtcTime = requestUtcTime;
            AutomaticallyUpdateSessionProcessingState = automaticallyUpdateSessionProcessingState;
        }

        /// <summary>
        /// Creates a new object with the same information as before.  Changing the properties
        /// of the new object should not affect the existing object.
        /// </summary>
        public RepositoryRequestContext CreateShallowCopy()
        {
            // AdditionalContext is copied as a reference, so changes inside that object are seen
            // by both contexts; only reassigning the property is independent.
            return new RepositoryRequestContext(SiteName, IsAuthenticated, UserKey, RequestUtcTime, AutomaticallyUpdateSessionProcessingState)
            {
                AdditionalContext = this.AdditionalContext
            };
        }
    }
}
