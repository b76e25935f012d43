/*
 * Obtains and maintains OAuth access tokens for a meeting integration, leaving the endpoint URL,
 * scope, metric names and the forced-refresh switch to subclasses. The first token comes from an
 * authorization-code exchange or a client-credentials exchange. After that, GetAccessTokenAsync
 * serves the token from a shared cache provider. When the cached token has expired, it goes
 * through TryRefreshAccessTokenAsync, which takes a refresh lock from the provider, re-reads the
 * cache, and only then calls the token endpoint through GetRefreshTokenAsync and
 * RequestRefreshResponseAsync. Refresh tokens are kept either as plain text or, when a data-key
 * encryptor is supplied, encrypted together with an encrypted key, and each path reads and writes
 * only the form that matches that mode.
 */
using Talmevel.Telemetry;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;
using Talmevel.Common;
using Logger = Talmevel.Log.Application.ApplicationLogger;
using Talmevel.Log.Application;
using Talmevel.MeetingImport.Lib.Providers;
using IdentityModel.Client;
using EventDefinition = Talmevel.Log.Application.EventDefinition;
using Talmevel.Common.Encryption;
using Talmevel.MeetingImport.Lib.Models;
using Polly;

namespace Talmevel.MeetingImport.Lib.Clients
{
    /// <summary>MeetingIntegrationOAuthClient </summary>
    public abstract class MeetingIntegrationOAuthClient : IOAuthClient
    {
        /// <summary>
        /// Shared cache that holds the current token, the refresh lock, the client credentials and
        /// the retry settings; all token state in this class is read and written through it.
        /// </summary>
        private readonly IOAuthTokenCacheProvider oAuthTokenCacheProvider;

        /// <summary>
        /// Built once in the constructor against the endpoint from GetApiOAuthTokenUrl, and used
        /// both for the first exchange and for every refresh.
        /// </summary>
        private TokenClient tokenClient;

        /// <summary>
        /// Base delay for the retry backoff in GetAccessTokenAsync, doubled on each further retry.
        /// </summary>
        private readonly int retryDelayChunkSizeInMs;

        /// <summary>
        /// Number of retries GetAccessTokenAsync makes after its first attempt.
        /// </summary>
        private readonly int maxNumberOfTokenRetries;

        /// <summary>
        /// When null, refresh tokens are kept in plain text; otherwise only the encrypted token and
        /// its encrypted key are stored.
        /// </summary>
        private readonly IEncryptWithDataKey encryptWithDataKey;

        public abstract string GetApiOAuthTokenUrl(string apiTokenPathIdentifier);
        public abstract string GetApiScope();
        public abstract string GetMetricPrefix();
        public abstract List<Dimension> GetTelemetryDimensions();

        /// <summary>
        /// When true, a refresh goes to the token endpoint even if the cached token is still
        /// unexpired, and AttemptRefreshTokenAsync bypasses the cached path.
        /// </summary>
        protected abstract bool EnforceRefresh();


        /// <summary>Constructor</summary>
        public MeetingIntegrationOAuthClient(ITokenClientFactory tokenClientFactory, IOAuthTokenCacheProvider oAuthTokenCacheProvider, ClientCredentialStyle authenticationStyle, IEncryptWithDataKey encryptWithDataKey, string apiTokenPathIdentifier)
        {
            this.oAuthTokenCacheProvider = oAuthTokenCacheProvider;

            // GetApiOAuthTokenUrl is an override called from the base constructor, so it runs
            // before the derived constructor body and cannot rely on fields that body sets.
            var (cloudClientUsername, cloudClientPassword) = this.oAuthTokenCacheProvider.GetClientSecureInfo();
            this.tokenClient = tokenClientFactory.CreateClient(this.GetApiOAuthTokenUrl(apiTokenPathIdentifier), cloudClientUsername, cloudClientPassword, authenticationStyle);

            // The retry settings are copied once here, so later changes in the provider do not
            // reach this instance.
            this.retryDelayChunkSizeInMs = this.oAuthTokenCacheProvider.GetRequestDelayChunkSizeInMs();

            this.maxNumberOfTokenRetries = this.oAuthTokenCacheProvider.GetMaxNumberOfTokenRetries();

            this.encryptWithDataKey = encryptWithDataKey;
        }

        /// <summary>Request the initial access token (use the authorization code) </summary>
        public async Task<OAuthTokenInfo> RequestInitialAccessTokenAsync(string authCode, string redirectUrl)
        {
            // Delegates with no code verifier; the flow is still chosen by whether the code and
            // redirect URL are present.
            return await this.RequestInitialAccessTokenWithVerifierAsync(authCode, redirectUrl, null).ConfigureAwait(false);
        }

        /// <summary>
        /// Both the authorization code and the redirect URL must be non-blank for the code
        /// exchange; if either is blank, the client-credentials flow is used. Returns null when the
        /// endpoint reports an error, sends no access token, the refresh token cannot be encrypted,
        /// or the call throws. The result is not written to the cache here.
        /// </summary>
        public async Task<OAuthTokenInfo> RequestInitialAccessTokenWithVerifierAsync(string authCode, string redirectUrl, string codeVerifier)
        {
            OAuthTokenInfo tokenInfo = null;
            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                TokenResponse response;
                // If we are using this OAuthClient for a 3LO OAuth flow, we need to exchange the authorization code for a token
                if (!string.IsNullOrWhiteSpace(authCode) && !string.IsNullOrWhiteSpace(redirectUrl))
                {
                    response = await this.tokenClient.RequestAuthorizationCodeTokenAsync(authCode, redirectUrl, codeVerifier).ConfigureAwait(false);
                }
                else
                {
                    // Otherwise, we are using a 2LO OAuth flow (client credentials), which fetches the token automatically.
                    response = await this.tokenClient.RequestClientCredentialsTokenAsync(GetApiScope()).ConfigureAwait(false);
                }

                // The metric is logged before the response is checked, so failed exchanges are
                // timed too.
                var telemetryMetric = new Metric($"{this.GetMetricPrefix()}_OAuthFirstRequestTimeInMilliseconds", stopwatch.ElapsedMilliseconds, true, false, false, this.GetTelemetryDimensions());
                BaseTelemetryClient.GetDefaultTelemetryClient().LogMetric(telemetryMetric);

                if (!response.IsError && response.AccessToken != null)
                {
                    tokenInfo = this.CreateTokenInfoFromResponse(response);
                }
                else
                {
                    Logger.LogSafe(Talmevel.Log.Application.EventDefinition.MeetingIntegrationOAuthClient_RequestInitialAccessTokenAsync_ErrorResponseReceived, response.Error, response.Raw);
                }
            }
            catch (Exception ex)
            {
                Logger.LogSafe(Talmevel.Log.Application.EventDefinition.MeetingIntegrationOAuthClient_RequestInitialAccessTokenAsync_Exception, ex);
            }

            return tokenInfo;
        }

        /// <summary>
        /// Returns the cached entry as it is, without checking IsValid or expiry.
        /// </summary>
        public OAuthTokenInfo GetOAuthTokenInfo()
        {
            return this.oAuthTokenCacheProvider.GetOAuthTokenInfo();
        }

        /// <summary>
        /// Returns the access token, retrying with exponential backoff while the result is empty:
        /// with a chunk of 100 ms and 3 retries, the waits are 100, 200 and 400 ms across four
        /// attempts. Returns string.Empty after reporting a failure, or null without reporting when
        /// the most recent refresh found the lock held by another caller.
        /// </summary>
        public async Task<string> GetAccessTokenAsync()
        {
            var refreshFailedOnLock = false;
            // Captured by the retry delegate, so a value set in one attempt carries into the next
            // attempt and into the check after the policy.
            string oAuthToken = null;
            var attemptCount = 0;
            var policy = Policy.HandleResult<string>(
                (oAuthTokenString) => string.IsNullOrEmpty(oAuthTokenString))
                .WaitAndRetryAsync(this.maxNumberOfTokenRetries, retryAttempt => TimeSpan.FromMilliseconds(this.retryDelayChunkSizeInMs * Math.Pow(2, retryAttempt - 1)));
            oAuthToken = await policy.ExecuteAsync(async () =>
            {
                attemptCount++;

                var tokenInfo = this.oAuthTokenCacheProvider.GetOAuthTokenInfo();
                // A token is served from the cache only when it is marked valid, unexpired and
                // non-blank.
                if (tokenInfo?.IsValid == true && tokenInfo.Expiration > DateTime.UtcNow && !string.IsNullOrWhiteSpace(tokenInfo.OAuthToken))
                {
                    oAuthToken = tokenInfo.OAuthToken;
                }
                else if (tokenInfo?.IsValid == true)
                {
                    var refreshResponse = await this.TryRefreshAccessTokenAsync().ConfigureAwait(false);
                    oAuthToken = refreshResponse.OAuthToken;
                    // Remembers whether the refresh failed only because another caller holds the
                    // lock.
                    refreshFailedOnLock = refreshResponse.LockedOutFailure;
                }

                if (string.IsNullOrEmpty(oAuthToken))
                {
                    Logger.LogSafe(Talmevel.Log.Application.EventDefinition.MeetingIntegrationOAuthClient_GetAccessToken_FailedAttempt, this.oAuthTokenCacheProvider.LoggingIdentifier, attemptCount);
                }

                return oAuthToken;
            }).ConfigureAwait(false);

            // If we are here, the last resort is to retry acquiring a lock. If successful, then we handle the refresh. if not, we check whether we were locked out or not. If locked out, we should try again soon. If not locked out, something went terribly wrong while acquiring or releasing the lock.
            if (string.IsNullOrEmpty(oAuthToken) && !refreshFailedOnLock)
            {
                // Lock contention is not reported as a failure; any other empty outcome is
                // reported, and the result becomes empty rather than null.
                oAuthTokenCacheProvider.ReportAccessTokenFailure();
                oAuthToken = string.Empty;
            }
            return oAuthToken;
        }

        /// <summary>
        /// With EnforceRefresh, a single refresh pass runs under the lock without
        /// GetAccessTokenAsync's retry loop. It returns null when the lock is held elsewhere or the
        /// refresh fails.
        /// </summary>
        public async Task<string> AttemptRefreshTokenAsync()
        {
            if (EnforceRefresh())
            {
                var response = await this.TryRefreshAccessTokenAsync().ConfigureAwait(false);
                return response.OAuthToken;
            }
            else
            {
                return await this.GetAccessTokenAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Outcome of one refresh pass: Succeeded is set only for a non-blank OAuthToken, and
        /// LockedOutFailure marks that another caller held the lock.
        /// </summary>
        public class RefreshResponse
        {
            public bool Succeeded { get; set; }
            public string OAuthToken { get; set; }
            public bool LockedOutFailure { get; set; }
        }

        /// <summary>Refreshes the access token when necessary</summary>
        private async Task<RefreshResponse> TryRefreshAccessTokenAsync()
        {
            var refreshResponse = new RefreshResponse();

            // The first flag says whether the lock request itself worked, the second whether this
            // caller now holds the lock; each of the three combinations is handled below.
            var (lockRequestSucceeded, isLockAcquired) = this.oAuthTokenCacheProvider.TryGetRefreshLock();
            if (lockRequestSucceeded && isLockAcquired)
            {
                OAuthTokenInfo refreshedTokenInfo = null;
                Logger.LogSafe(Talmevel.Log.Application.EventDefinition.MeetingIntegrationOAuthClient_OAuthTokenLock_Acquired, this.oAuthTokenCacheProvider.LoggingIdentifier);
                var tokenInfo = this.oAuthTokenCacheProvider.GetOAuthTokenInfo();

                // Re-reading under the lock lets a caller that waited behind another refresher
                // reuse that result instead of refreshing again, unless EnforceRefresh demands a
                // new token.
                if (!this.EnforceRefresh() && tokenInfo?.IsValid == true && tokenInfo.Expiration > DateTime.UtcNow)
                {
                    Logger.LogSafe(Talmevel.Log.Application.EventDefinition.MeetingIntegrationOAuthClient_OAuthTokenLock_AlreadyUpdated, this.oAuthTokenCacheProvider.LoggingIdentifier);
                    refreshResponse.OAuthToken = tokenInfo.OAuthToken;
                    this.oAuthTokenCacheProvider.SetOAuthTokenInfo(tokenInfo);
                }
                else
                {
                    Logger.LogSafe(Talmevel.Log.Application.EventDefinition.MeetingIntegrationOAuthClient_OAuthTokenLock_Refreshing, this.oAuthTokenCacheProvider.LoggingIdentifier);

                    // A refresh is attempted only when the refresh token exists in the form that
                    // matches the encryption mode; otherwise refreshedTokenInfo stays null and the
                    // failure branch runs.
                    if ((this.encryptWithDataKey == null && !string.IsNullOrWhiteSpace(tokenInfo?.OAuthRefreshToken)) ||
                        (this.encryptWithDataKey != null && !string.IsNullOrWhiteSpace(tokenInfo?.OAuthRefreshTokenEncrypted)))
                    {
                        refreshedTokenInfo = await this.GetRefreshTokenAsync(tokenInfo).ConfigureAwait(false);
                    }

                    if (refreshedTokenInfo?.IsValid == true)
                    {
                        this.oAuthTokenCacheProvider.SetOAuthTokenInfo(refreshedTokenInfo);
                        refreshResponse.OAuthToken = refreshedTokenInfo?.OAuthToken;
                    }
                    else
                    {
                        // On failure the lock is released and the failure reported, so a later
                        // caller can take the lock and try again.
                        oAuthTokenCacheProvider.ReleaseRefreshLock();
                        oAuthTokenCacheProvider.ReportAccessTokenFailure();
                        Logger.LogSafe(Talmevel.Log.Application.EventDefinition.MeetingIntegrationOAuthClient_ReceivedEmptyOAuthToken, this.oAuthTokenCacheProvider.LoggingIdentifier);
                    }
                }
            }
            else if (lockRequestSucceeded && !isLockAcquired)
            {
                Logger.LogSafe(Talmevel.Log.Application.EventDefinition.MeetingIntegrationOAuthClient_OAuthTokenLock_InUse, this.oAuthTokenCacheProvider.LoggingIdentifier);
                refreshResponse.LockedOutFailure = true;
            }
            else
            {
                // Reached when the lock request itself failed; LockedOutFailure stays false, so
                // GetAccessTokenAsync treats this as a real failure.
                Logger.LogSafe(Talmevel.Log.Application.EventDefinition.MeetingIntegrationOAuthClient_OAuthTokenTryGetLock_Error, this.oAuthTokenCacheProvider.LoggingIdentifier);
            }

            if (!string.IsNullOrWhiteSpace(refreshResponse.OAuthToken))
            {
                refreshResponse.Succeeded = true;
            }

            return refreshResponse;
        }

        /// <summary>
        /// Sends the refresh request and retries once after 250 ms (250 × 2^0) when it yields null,
        /// so at most two requests go out; if both fail, it logs and returns null.
        /// </summary>
        private async Task<OAuthTokenInfo> GetRefreshTokenAsync(OAuthTokenInfo currentTokenInfo)
        {
            // use retryCount and delayChunkInMs to customize your policy

            // https://github.com/App-vNext/Polly/wiki/Retry
            // Retries cannot always be used. For example when noncompensatable/idempotent actions are involved - such as when charging a credit card or sending an email. In these cases, retrying the operation could result in multiple side-effects (such as the customer being charged or the email being sent more than once!) In these cases it is preferable to use the Circuit Breaker which will prevent operations when known to fail.

            var retryCount = 1;
            var delayChunkInMs = 250;
            var tokenInfo = await Policy.HandleResult<OAuthTokenInfo>(
                (result) => result == null)
                .WaitAndRetryAsync(retryCount, retryAttempt => TimeSpan.FromMilliseconds(delayChunkInMs * Math.Pow(2, retryAttempt - 1)))
                .ExecuteAsync(async () =>
                {
                    return await this.RequestRefreshResponseAsync(currentTokenInfo).ConfigureAwait(false);
                }).ConfigureAwait(false);

            if (tokenInfo == null)
            {
                Logger.LogSafe(EventDefinition.MeetingIntegrationOAuthClient_OAuthTokenRefreshFailed, this.oAuthTokenCacheProvider.LoggingIdentifier);
            }

            return tokenInfo;
        }

        /// <summary>
        /// Recovers the current refresh token, calls the endpoint and builds the new entry; any
        /// exception, including a failed decryption, is caught below and turns into null.
        /// </summary>
        private async Task<OAuthTokenInfo> RequestRefreshResponseAsync(OAuthTokenInfo currentTokenInfo)
        {
            OAuthTokenInfo tokenInfo = null;
            try
            {
                string curRefreshToken = null;
                // In encrypted mode the plain field must be empty and both encrypted fields
                // present; the token is decrypted only for this request and is not copied into the
                // returned entry.
                if (this.encryptWithDataKey != null)
                {
                    ChkArg.IsNullOrEmpty(currentTokenInfo.OAuthRefreshToken, "Rerfresh token is provided");
                    ChkArg.IsNotNullOrEmpty(currentTokenInfo.OAuthRefreshTokenEncrypted, "Encrypted refresh token is not provided");
                    ChkArg.IsNotNullOrEmpty(currentTokenInfo.OAuthRefreshTokenEncryptionKeyEncrypted, "Encrypted key of refresh token is not provided");

                    if (!this.encryptWithDataKey.Decrypt(currentTokenInfo.OAuthRefreshTokenEncrypted,
                        currentTokenInfo.OAuthRefreshTokenEncryptionKeyEncrypted,
                        out curRefreshToken))
                    {
                        throw new ApplicationException("Failed to decyrpt refresh token.");
                    }
                }
                else
                {
                    // In plain mode the reverse holds: only OAuthRefreshToken may be set.
                    ChkArg.IsNotNullOrEmpty(currentTokenInfo.OAuthRefreshToken, "Rerfresh token is not provided");
                    ChkArg.IsNullOrEmpty(currentTokenInfo.OAuthRefreshTokenEncrypted, "Encrypted refresh token is provided");
                    ChkArg.IsNullOrEmpty(currentTokenInfo.OAuthRefreshTokenEncryptionKeyEncrypted, "Encrypted key of refresh token is provided");
                    curRefreshToken = currentTokenInfo.OAuthRefreshToken;
                }

                Stopwatch refreshWatch = Stopwatch.StartNew();
                var response = await this.tokenClient.RequestRefreshTokenAsync(curRefreshToken).ConfigureAwait(false);
                refreshWatch.Stop();
                // Timing and status code are logged before the response is examined, so failed
                // refreshes are measured too.
                Logger.LogSafe(Talmevel.Log.Application.EventDefinition.MeetingIntegrationOAuthClient_RefreshingOAuthToken_Timing, this.oAuthTokenCacheProvider.LoggingIdentifier, refreshWatch.ElapsedMilliseconds, response.HttpStatusCode.ToString());

                var telemetryMetric = new Metric($"{this.GetMetricPrefix()}_OAuthRefreshTimeInMilliseconds", refreshWatch.ElapsedMilliseconds, true, false, false, this.GetTelemetryDimensions());
                BaseTelemetryClient.GetDefaultTelemetryClient().LogMetric(telemetryMetric);

                if (!response.IsError && string.IsNullOrWhiteSpace(response.RefreshToken))
                {
                    // The server issued no new refresh token, so the stored one is kept as it is.
                    tokenInfo = new OAuthTokenInfo
                    {
                        Expiration = DateTime.UtcNow + TimeSpan.FromSeconds(response.ExpiresIn),
                        OAuthToken = response.AccessToken,
                        IsValid = true,
                        OAuthRefreshToken = currentTokenInfo.OAuthRefreshToken,
                        OAuthRefreshTokenEncrypted = currentTokenInfo.OAuthRefreshTokenEncrypted,
                        OAuthRefreshTokenEncryptionKeyEncrypted = currentTokenInfo.OAuthRefreshTokenEncryptionKeyEncrypted
                    };
                }
                else if (!response.IsError)
                {
                    // A rotated refresh token replaces the stored one, and in encrypted mode it is
                    // encrypted again with a new data key.
                    tokenInfo = this.CreateTokenInfoFromResponse(response);
                }
                else
                {
                    // An error response leaves tokenInfo null, which makes GetRefreshTokenAsync
                    // retry.
                    Logger.LogSafe(Talmevel.Log.Application.EventDefinition.MeetingIntegrationOAuthClient_RefreshingOAuthToken_Error, this.oAuthTokenCacheProvider.LoggingIdentifier, response.HttpStatusCode.ToString(), response.Raw);
                }
            }
            catch (Exception ex)
            {
                Logger.LogSafe(Talmevel.Log.Application.EventDefinition.MeetingIntegrationOAuthClient_RefreshingOAuthToken_Exception, this.oAuthTokenCacheProvider.LoggingIdentifier, ex);
            }

            return tokenInfo;
        }

        /// <summary>
        /// Builds a valid entry whose expiry is the current UTC time plus ExpiresIn; for example,
        /// 3600 seconds gives one hour from now. The refresh token is stored in the configured
        /// form, and the method returns null when encryption fails.
        /// </summary>
        private OAuthTokenInfo CreateTokenInfoFromResponse(TokenResponse response)
        {
            ChkArg.IsNotNull(response, nameof(response) + " is null");
            ChkArg.IsFalse(response.IsError, nameof(response) + " is not success");

            var tokenInfo = new OAuthTokenInfo
            {
                Expiration = DateTime.UtcNow + TimeSpan.FromSeconds(response.ExpiresIn),
                OAuthToken = response.AccessToken,
                IsValid = true // Note: mark this to true after we retrieve a valid access token
            };

            if (this.encryptWithDataKey != null)
            {
                if (this.encryptWithDataKey.Encrypt(response.RefreshToken,
                    out var encryptedRefreshToken,
                    out var encyptedDataKey))
                {
                    tokenInfo.OAuthRefreshTokenEncrypted = encryptedRefreshToken;
                    tokenInfo.OAuthRefreshTokenEncryptionKeyEncrypted = encyptedDataKey;
                }
                else
                {
                    Logger.LogSafe(EventDefinition.MeetingIntegrationOAuthClient_EncryptRefreshToken_Failed,
                        this.oAuthTokenCacheProvider.LoggingIdentifier);
                    // A null result makes GetRefreshTokenAsync retry, and makes the first-token
                    // request return null.
                    tokenInfo = null;  // fail
                }
            }
            else
            {
                tokenInfo.OAuthRefreshToken = response.RefreshToken;
            }

            return tokenInfo;
        }
    }
}
