using System;
using Talmevel.Shared.Helpers;

namespace Talmevel.Data.Public
{
    /// <summary>
    /// This object contains pertinent context information
    /// about the request that is necessary for fulfilling
    /// the request beyond the parameters.
    /// </summary>
    public class RepositoryRequestContext
    {
        /// <summary>
        /// Create a RepositoryRequestContext to be used to validate and authorize access to resources by 
        /// a logged in user.
        /// </summary>
        /// <param name="userLoginName">User's login name.</param>
        /// <param name="siteName">Site name.</param>
        /// <param name="automaticallyUpdateSessionProcessingState">Controls wether or not to automatically
        /// update the session processing state based on the completeness of the captions and slides.
        /// </param>
        /// <returns>A RepositoryRequestContext for a logged in user.</returns>
        public static RepositoryRequestContext CreateForLoggedInUser(string userLoginName, string siteName, bool automaticallyUpdateSessionProcessingState = true)
        {
            // RequestUtcTime is read once, at creation, so all work done with this context shares
            // one timestamp. isAuthenticated is true whatever userLoginName holds.
            return new RepositoryRequestContext(siteName, true, userLoginName, DateTime.UtcNow, automaticallyUpdateSessionProcessingState);
        }

        /// <summary>
        /// Create a RepositoryRequestContext to be used to validate and authorize access to resources by 
        /// a user who has not logged in.
        /// </summary>
        /// <param name="siteName">The name of the site.</param>
        /// <param name="automaticallyUpdateSessionProcessingState">Controls wether or not to automatically
        /// update the session processing state based on the completeness of the captions and slides.
        /// </param>
        /// <returns>A RepositoryRequestContext for an anonymous user.</returns>
        public static RepositoryRequestContext CreateForAnoymousUser(string siteName, bool automaticallyUpdateSessionProcessingState = true)
        {
            // UserKey is null for anonymous callers, so any code reading it must handle null.
            return new RepositoryRequestContext(siteName, false, null, DateTime.UtcNow, automaticallyUpdateSessionProcessingState);
        }

        /// <summary>
        /// Whether the user has performed a logged in request.
        /// </summary>
        public bool IsAuthenticated { get; private set; }

        /// <summary>
        /// The current site name.
        /// </summary>
        public string SiteName { get; private set; }

        /// <summary>
        /// This is the loginName for the user of the request if authenticated
        /// calls are being made.  This value is null for unauthenticated calls.
        /// </summary>
        public string UserKey { get; private set; }

        /// <summary>
        /// The timestamp of the request. This can be used for
        /// streaming listings to return only new events.
        /// </summary>
        public DateTime RequestUtcTime { get; private set; }

        /// <summary>
        /// The timestamp in UTC File Time seconds of the request.  This
        /// can be used to convert the request time stamp to a unix
        /// timestamp.
        /// </summary>
        public double RequestUtcFileTime
        {
            // Computed from RequestUtcTime on every read rather than stored, so it always matches
            // the current RequestUtcTime, including after the test-only update.
            get { return TimeHelpers.ToSeconds(RequestUtcTime); }
        }

        /// <summary>
        /// Additional details about the request context can be passed
        /// using this object.
        /// </summary>
        public object AdditionalContext { get; set; }

        /// <summary>
        /// Controls whether or not to automatically update the session
        /// processing state based on the completeness of the captions
        /// and slides.
        ///
        /// The default value is true.
        /// </summary>
        public bool AutomaticallyUpdateSessionProcessingState { get; set; }

        /// <summary>
        /// Constructor for RepositoryRequestContext.
        /// </summary>
        /// <param name="siteName">The current site name.</param>
        /// <param name="isAuthenticated">Whether the user has performed a logged in request.</param>
        /// <param name="userKey">The user name of the logged in user.</param>
        /// <param name="requestUtcTime">Timestamp of the request.</param>
        /// <param name="automaticallyUpdateSessionProcessingState">
        /// Whether or not to automatically update the session processing state based
        /// on the completeness of the captions and slides.
        /// </param>
        private RepositoryRequestContext(string siteName, bool isAuthenticated, string userKey,
            DateTime requestUtcTime, bool automaticallyUpdateSessionProcessingState)
        {
            // Only the two factories and CreateShallowCopy reach this private constructor. The
            // private setters fix IsAuthenticated, SiteName, UserKey and RequestUtcTime from here
            // on, apart from the test-only timestamp update.
            UserKey = userKey;
            SiteName = siteName;
            IsAuthenticated = isAuthenticated;
            RequestUtcTime = requestUtcTime;
            AutomaticallyUpdateSessionProcessingState = automaticallyUpdateSessionProcessingState;
        }
        /// <summary>
        /// Make a shallow copy of the RepositoryRequestContext.  Used primarily by
        /// system calls to repository methods while preserving the original request
        /// context details!
        /// </summary>
        /// <returns>Another RepositoryRequestContext as a shallow copy</returns>
        public RepositoryRequestContext CreateShallowCopy()
        {
            // The copy keeps the original RequestUtcTime instead of taking a new one. It shares
            // the same AdditionalContext reference, so changes to that object show through both
            // contexts, while reassigning the property on one leaves the other alone.
            return new RepositoryRequestContext(SiteName, IsAuthenticated, UserKey, RequestUtcTime, AutomaticallyUpdateSessionProcessingState)
            {
                AdditionalContext = AdditionalContext
            };
        }

        /// <summary>
        /// THIS METHOD IS ONLY FOR TESTS.  DO NOT CALL IN PROD!
        /// Set the context request timestamp to the current time.
        /// </summary>
        public void TestOnlyUpdateRequestTimeStamp()
        {
            // Copies made earlier keep the old time, so after this they no longer match this
            // context. RequestUtcFileTime follows the change because it is derived on read.
            RequestUtcTime = DateTime.UtcNow;
        }
    }
}
