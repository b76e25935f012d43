using Talmevel.MeetingImport.Lib.Models;

namespace Talmevel.MeetingImport.Lib.Providers
{
    /// <summary>
    /// Token cache and refresh coordination shared between processes using the same credentials.
    /// </summary>
    public interface IOAuthTokenCacheProvider
    {
        /// <summary>
        /// An identifier for this token, used to look up information in secret store
        /// </summary>
        string LoggingIdentifier { get; }

        /// <summary>
        /// Returns the API token info
        /// </summary>
        OAuthTokenInfo GetOAuthTokenInfo();

        /// <summary>
        /// Sets the provided access key, and the expiration date of the token
        /// </summary>
        /// <param name="oAuthTokenInfo">The new access token and related info</param>
        bool SetOAuthTokenInfo(OAuthTokenInfo oAuthTokenInfo);

        /// <summary>
        /// returns (success, lockTaken)
        /// </summary>
        (bool, bool) TryGetRefreshLock();

        /// <summary>
        /// Call this only after TryGetRefreshLock returned lockTaken true.
        /// </summary>
        void ReleaseRefreshLock();

        (string, string) GetClientSecureInfo();

        /// <summary>
        /// Delay unit used when spacing out token retries.
        /// </summary>
        int GetRequestDelayChunkSizeInMs();

        int GetMaxNumberOfTokenRetries();

        /// <summary>
        /// Reports that an authorization failure has occurred.  Triggers a refresh of the token so we don't continue with a backoff.
        /// </summary>
        void ReportAccessTokenFailure();
    }
}
