/*
 * Wraps every call of the base upload client in Polly policies, so that auth cookie fetches,
 * Upload API calls and content store transfers are retried until they succeed, give a result no
 * policy handles, or are cancelled. Each public override goes through ExecuteWithPolicyAsync,
 * which builds a fresh policy chain for the call around a bulkhead shared by all calls of the same
 * UploadRequestType. From outside in, the chain is: retry on bulkhead rejection, the bulkhead,
 * retry on exceptions, an exception circuit breaker, an optimistic timeout, a throttle retry with
 * its breaker, and an HTTP-error retry with its breaker. The constructor fills the two shared
 * bulkheads before any request can run. The logger and request name travel in the Polly Context so
 * that the policy callbacks can log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Talmevel.Common;
using Talmevel.Data.Public.Models.UploadAPI;
using Talmevel.Media.Upload;
using Talmevel.Shared;
using Talmevel.UploadApiClient;
using Polly;
using Polly.Bulkhead;
using Polly.Timeout;
using Polly.Wrap;
using NLog;

namespace Talmevel.Recorder.Upload
{
    /// <summary>
    /// Every retry policy here waits a fixed period and has no attempt limit. A call therefore
    /// returns once its result is one no policy handles, and otherwise keeps going until an
    /// OperationCanceledException, such as one from the caller's token, escapes.
    /// </summary>
    public class TalmevelUploadApiClient : Talmevel.UploadApiClient.UploadApiClient
    {
        /// <summary>
        /// Context keys written by GetPolicyContext and read by GetLogger and by every policy log
        /// callback.
        /// </summary>
        private const string ContextLoggerKey = "logger";
        private const string ContextRequestNameKey = "requestName";

        /// <summary>
        /// Source of all counts, wait periods and timeouts. The wait-period lambdas read it at each
        /// retry rather than once.
        /// </summary>
        private UploadPolicyConfigurations Configurations { get; }

        /// <summary>
        /// One bulkhead wrap per request type, created once in the constructor and reused by every
        /// call, so its concurrency limit spans all calls of that type. Only the API and Upload
        /// keys are ever added.
        /// </summary>
        private IDictionary<UploadRequestType, AsyncPolicyWrap> ConcurrentRequestPolicies { get; } =
            new Dictionary<UploadRequestType, AsyncPolicyWrap>();

        /// <summary>
        /// The auth lambda given to the base defers to GetAuthCookieWithRetryAsync. The base
        /// timeout is twice UploadRequestTimeout, e.g. 45s becomes 90s, which is longer than the
        /// per-attempt timeout of the Upload chain.
        /// </summary>
        public TalmevelUploadApiClient(string rootUrl, Func<bool, Cookie> getAuthCookieFunc, IFileManager fileManager, UploadPolicyConfigurations configurations)
            : base(rootUrl, (renewAuthToken, logger, cancellationToken) =>
                GetAuthCookieWithRetryAsync(getAuthCookieFunc, renewAuthToken, logger, configurations.RetryWaitPeriod, cancellationToken),
                fileManager,
                TimeSpan.FromSeconds(configurations.UploadRequestTimeout.TotalSeconds * 2),
                configurations.SuppressAuthTokenRefreshPeriod)
        {
            ChkArg.IsNotNull(configurations, nameof(configurations));

            this.Configurations = configurations;
            // Must follow the assignment above, because the bulkhead sizes and queue length are
            // read from Configurations.
            this.InitializePolicies();
        }

        /// <summary>
        /// Polls getAuthCookieFunc until it returns a non-null cookie, waiting retryWaitPeriod
        /// between attempts and logging each wait. The token is observed before each attempt and
        /// during each wait, not inside the synchronous getAuthCookieFunc call, so a run of null
        /// results ends only by cancellation.
        /// </summary>
        public static Task<Cookie> GetAuthCookieWithRetryAsync(Func<bool, Cookie> getAuthCookieFunc, bool renewAuthToken, ILogger logger,
            TimeSpan retryWaitPeriod, CancellationToken cancellationToken)
        {
            ChkArg.IsNotNull(getAuthCookieFunc, nameof(getAuthCookieFunc));
            ChkArg.IsNotNull(logger, ContextLoggerKey);
            ChkArg.IsNotNull(cancellationToken, nameof(cancellationToken));

            // Only a null result counts as failure. An exception thrown by getAuthCookieFunc is
            // not handled by this policy and propagates to the caller.
            return Policy
                .HandleResult<Cookie>(cookie => cookie == null)
                .WaitAndRetryForeverAsync<Cookie>((retryCount, context) => retryWaitPeriod,
                    (result, retryCount, duration, context) =>
                    {
                        logger.Warn($"Authentication not ready, wait and retry. Wait Duration: {duration.TotalSeconds}s RetryAttempt: {retryCount}");                        
                    })
                .ExecuteAsync(async (context, cancellationTokenInternal) =>
                        await Task.FromResult(getAuthCookieFunc.Invoke(renewAuthToken)).ConfigureAwait(false),
                    new Context(),
                    cancellationToken);
        }

        public override async Task<InitiateUploadResponse> InitiateUploadAsync(InitiateUploadRequest initiateUploadRequest, ILogger logger, CancellationToken cancellationToken)
        {
            // Uses the API bulkhead and ApiRequestTimeout. The as cast narrows the
            // UploadAPIResponse returned by the policy back to the type the base produced.
            return await ExecuteWithPolicyAsync(logger, UploadRequestType.API, nameof(this.InitiateUploadAsync),
                async cancellationTokenInternal =>
                    await base.InitiateUploadAsync(initiateUploadRequest, logger, cancellationTokenInternal).ConfigureAwait(false), cancellationToken)
                .ConfigureAwait(false) as InitiateUploadResponse;
        }

        public override async Task<UpdateUploadResponse> UpdateUploadAsync(UpdateUploadRequest updateUploadRequest, ILogger logger, CancellationToken cancellationToken)
        {
            return await ExecuteWithPolicyAsync(logger, UploadRequestType.API, nameof(this.UpdateUploadAsync),
                async cancellationTokenInternal =>
                    await base.UpdateUploadAsync(updateUploadRequest, logger, cancellationTokenInternal).ConfigureAwait(false), cancellationToken)
                .ConfigureAwait(false) as UpdateUploadResponse;
        }

        public override async Task<SignedUrlsResponse> GetSignedUrlAsync(SignedUrlsRequest signedUrlsRequest, ILogger logger, CancellationToken cancellationToken,
            bool includeList, bool includeComplete, bool includeAbort)
        {
            // Same pattern as InitiateUploadAsync. The three include flags pass straight through
            // to the base on every attempt.
            return await ExecuteWithPolicyAsync(logger, UploadRequestType.API, nameof(this.GetSignedUrlAsync),
                async cancellationTokenInternal => await base.GetSignedUrlAsync(signedUrlsRequest, logger, cancellationTokenInternal, 
                        includeList, includeComplete, includeAbort).ConfigureAwait(false), cancellationToken)
                    .ConfigureAwait(false) as SignedUrlsResponse;
        }

        public override async Task<ContentStoreResponse<WriteToContentStoreResponse>> WriteToContentStoreAsync(SignedUrl signedUrl, string filePath, ILogger logger,
            CancellationToken cancellationToken)
        {
            // Classed as Upload, so it uses the Upload bulkhead and UploadRequestTimeout. Its
            // result is judged by content-store status codes, not Upload API error codes.
            return await ExecuteWithPolicyAsync(logger, UploadRequestType.Upload, nameof(this.WriteToContentStoreAsync),
                async cancellationTokenInternal =>
                    await base.WriteToContentStoreAsync(signedUrl, filePath, logger, cancellationTokenInternal).ConfigureAwait(false), cancellationToken)
                .ConfigureAwait(false);
        }

        public override async Task<ContentStoreResponse<InitiateMultipartUploadResult>> InitiateMultiPartUploadToContentStoreAsync(SignedUrl signedUrl, ILogger logger,
            CancellationToken cancellationToken)
        {
            // Although this call targets the content store, it is classed as API, so it shares the
            // API bulkhead and ApiRequestTimeout while still using the status-code rules.
            return await ExecuteWithPolicyAsync(logger, UploadRequestType.API, nameof(this.InitiateMultiPartUploadToContentStoreAsync),
                async cancellationTokenInternal =>
                    await base.InitiateMultiPartUploadToContentStoreAsync(signedUrl, logger, cancellationTokenInternal).ConfigureAwait(false), cancellationToken)
                .ConfigureAwait(false);
        }

        public override async Task<ContentStoreResponse<UploadMultiPartUploadResult>> UploadPartToContentStoreAsync(UploadPartSignedUrl uploadPartSignedUrl,
            string filePath, long fileOffset, long contentLengthInBytes, int uploadBufferSizeInBytes, ILogger logger, CancellationToken cancellationToken)
        {
            // Each retry calls the base again with the same fileOffset and contentLengthInBytes,
            // so a failed part is re-sent whole. The Upload bulkhead slot is held for the entire
            // retry cycle.
            return await ExecuteWithPolicyAsync(logger, UploadRequestType.Upload, nameof(this.UploadPartToContentStoreAsync),
                async cancellationTokenInternal => await base.UploadPartToContentStoreAsync(uploadPartSignedUrl, filePath,
                        fileOffset, contentLengthInBytes, uploadBufferSizeInBytes, logger, cancellationTokenInternal).ConfigureAwait(false), cancellationToken)
                .ConfigureAwait(false);
        }

        public override async Task<ContentStoreResponse<CompleteMultipartUploadResult>> CompleteMultiPartUploadToContentStoreAsync(SignedUrl signedUrl,
            CompleteMultipartUpload completeMultipartUpload, ILogger logger, CancellationToken cancellationToken)
        {
            // Classed as Upload, unlike the initiate step, so completion competes for Upload slots
            // with part uploads.
            return await ExecuteWithPolicyAsync(logger, UploadRequestType.Upload, nameof(this.CompleteMultiPartUploadToContentStoreAsync),
                async cancellationTokenInternal =>
                    await base.CompleteMultiPartUploadToContentStoreAsync(signedUrl, completeMultipartUpload, logger, cancellationTokenInternal)
                        .ConfigureAwait(false), cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Runs RequestFunc under the Upload API chain. RequestFunc must honour the token it
        /// receives, because the optimistic timeout only cancels that token and cannot otherwise
        /// stop an attempt.
        /// </summary>
        public async Task<UploadAPIResponse> ExecuteWithPolicyAsync(ILogger logger, UploadRequestType requestType, 
            string requestName, Func<CancellationToken, Task<UploadAPIResponse>> RequestFunc, CancellationToken cancellationToken)
        {
            // A new chain is built for every call, so breaker and throttle state lasts only for
            // this call and its retries, while the bulkhead inside it is shared.
            return await GetPolicy(requestType)
                .ExecuteAsync(async (context, cancellationTokenInternal) => await RequestFunc.Invoke(cancellationTokenInternal).ConfigureAwait(false),
                    GetPolicyContext(logger, requestName), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Same as the overload above, but for content-store responses, whose retry and throttle
        /// decisions go by HTTP status code.
        /// </summary>
        public async Task<ContentStoreResponse<TResponse>> ExecuteWithPolicyAsync<TResponse>(ILogger logger, UploadRequestType requestType,
            string requestName, Func<CancellationToken, Task<ContentStoreResponse<TResponse>>> RequestFunc, CancellationToken cancellationToken)
        {
            return await GetPolicy<TResponse>(requestType)
                .ExecuteAsync(async (context, cancellationTokenInternal) => await RequestFunc.Invoke(cancellationTokenInternal).ConfigureAwait(false),
                    GetPolicyContext(logger, requestName), cancellationToken).ConfigureAwait(false);
        }

        private Context GetPolicyContext(ILogger logger, string requestName)
        {
            // Built per call, so the callbacks of one call log to that call's logger and request
            // name.
            return new Context { { ContextLoggerKey, logger }, { ContextRequestNameKey, requestName } };
        }

        /// <summary>
        /// Falls back to a logger that discards output when no logger was stored. Otherwise the
        /// stored value is cast to NLog's concrete Logger class.
        /// </summary>
        private ILogger GetLogger(Context context)
        {
            if (!context.ContainsKey(ContextLoggerKey))
            {
                return LogManager.CreateNullLogger();
            }

            return (Logger)context[ContextLoggerKey];
        }

        private void InitializePolicies()
        {
            this.ConcurrentRequestPolicies[UploadRequestType.API] =
                CreateConcurrentRequestPolicy(GetConcurrentRequestCount(UploadRequestType.API));
            this.ConcurrentRequestPolicies[UploadRequestType.Upload] =
                CreateConcurrentRequestPolicy(GetConcurrentRequestCount(UploadRequestType.Upload));
        }

        /// <summary>
        /// Bulkhead size per request type. Any type other than API and Upload throws.
        /// </summary>
        private int GetConcurrentRequestCount(UploadRequestType requestType)
        {
            switch (requestType)
            {
                case UploadRequestType.API:
                    return this.Configurations.ApiConcurrentRequestCount;
                case UploadRequestType.Upload:
                    return this.Configurations.UploadConcurrentRequestCount;
                default:
                    throw new NotImplementedException("RequestType " + requestType.ToString() + " not supported");
            }
        }

        private TimeSpan GetRequestTimeout(UploadRequestType requestType)
        {
            switch (requestType)
            {
                case UploadRequestType.API:
                    return this.Configurations.ApiRequestTimeout;
                case UploadRequestType.Upload:
                    return this.Configurations.UploadRequestTimeout;
                default:
                    throw new NotImplementedException("RequestType " + requestType.ToString() + " not supported");
            }
        }

        /// <summary>
        /// Any type other than API or Upload fails at the dictionary lookup with
        /// KeyNotFoundException before the rest of the chain is built. The timeout wraps the
        /// throttle and HTTP-error layers, so it bounds one whole attempt, including their waits,
        /// and a timeout is then retried by the exception layer.
        /// </summary>
        public AsyncPolicyWrap<UploadAPIResponse> GetPolicy(UploadRequestType requestType)
        {
            return this.ConcurrentRequestPolicies[requestType] // Outer policy
                .WrapAsync(GetTimeoutAndExceptionPolicy(GetRequestTimeout(requestType)))
                .WrapAsync(GetThrottlePolicy())
                .WrapAsync(GetHttpErrorPolicy()); // Inner policy
        }

        private AsyncPolicyWrap<ContentStoreResponse<TResult>> GetPolicy<TResult>(UploadRequestType requestType)
        {
            // Content-store counterpart of GetPolicy. Only the throttle and HTTP-error layers
            // differ, judging results by status code.
            return this.ConcurrentRequestPolicies[requestType] // Outer policy
                .WrapAsync(GetTimeoutAndExceptionPolicy(GetRequestTimeout(requestType)))
                .WrapAsync(GetThrottlePolicy<TResult>())
                .WrapAsync(GetHttpErrorPolicy<TResult>()); // Inner policy
        }
    
        /// <summary>
        /// Wait and Retry policy configured to adhering to specified maxConcurrentRequests via a Bulkhead
        /// </summary>
        private AsyncPolicyWrap CreateConcurrentRequestPolicy(int maxConcurrentRequests)
        {
            // The bulkhead runs up to maxConcurrentRequests at once and queues up to
            // ConcurrentRequestQueueCount more. With 4 running and 3 queued, an 8th caller gets
            // BulkheadRejectedException, which the outer retry catches before trying again after
            // ConcurrentRequestRetryWaitPeriod, without limit.
            return Policy.WrapAsync(
                Policy.Handle<BulkheadRejectedException>()
                    .WaitAndRetryForeverAsync((retryCount, context) => this.Configurations.ConcurrentRequestRetryWaitPeriod,
                        (exception, retryCount, duration, context) =>
                        {
                            GetLogger(context).Warn($"{context[ContextRequestNameKey]} wait and retry. Request count exceeded queue limit. Wait Duration: {duration.TotalSeconds}s RetryAttempt: {retryCount}");
                           
                        }),
                Policy.BulkheadAsync(maxConcurrentRequests, this.Configurations.ConcurrentRequestQueueCount));
        }
       
        /// <summary>
        /// The retry skips OperationCanceledException, so caller cancellation escapes while network
        /// failures and TimeoutRejectedException are retried after RetryWaitPeriod. The breaker
        /// opens after CountToCircuitBreak consecutive such exceptions for CircuitBreakPeriod.
        /// While open it throws BrokenCircuitException, which the retry also handles, so the
        /// timeout layer is not reached again until the break ends.
        /// </summary>
        private AsyncPolicyWrap GetTimeoutAndExceptionPolicy(TimeSpan requestNetworkTimeout)
        {
            return Policy.WrapAsync(
                   Policy.Handle<Exception>(exception => !(exception is System.OperationCanceledException))
                       .WaitAndRetryForeverAsync((retryAttempt, context) => this.Configurations.RetryWaitPeriod, (exception, retryCount, duration, context) =>
                        {
                            // Inner exception details are added one level deep only.
                            var errorMessage = new StringBuilder();
                            errorMessage.Append($"Retry {context[ContextRequestNameKey]}. Wait Duration: {duration.TotalSeconds}s RetryAttempt: {retryCount}");
                            errorMessage.Append(" Exception: " + exception.GetType().Name);
                            errorMessage.Append(" Message: " + exception.Message);

                            if (exception.InnerException != null)
                            {
                                errorMessage.Append(" InnerException: " + exception.InnerException.GetType().Name);
                                errorMessage.Append(" InnerExceptionMessage: " + exception.InnerException.Message);
                            }

                            GetLogger(context).Warn(errorMessage.ToString());
                        }),
                       Policy.Handle<Exception>(exception => !(exception is System.OperationCanceledException))
                       .CircuitBreakerAsync(this.Configurations.CountToCircuitBreak, this.Configurations.CircuitBreakPeriod,
                       onBreak: (exception, duration, context) => GetLogger(context).Warn($"{context[ContextRequestNameKey]} circuit breaker broken. Duration: {duration.TotalSeconds}"),
                       onReset: (context) => GetLogger(context).Warn($"{context[ContextRequestNameKey]} circuit breaker reset")),
                   Policy.TimeoutAsync(requestNetworkTimeout, TimeoutStrategy.Optimistic)
                   );
        }

        /// <summary>
        /// Innermost layer for content-store calls. With a count of 3, three consecutive 500s open
        /// the breaker. The retry then keeps firing every RetryWaitPeriod, but each try throws
        /// BrokenCircuitException without sending anything until CircuitBreakPeriod elapses and a
        /// trial call is let through.
        /// </summary>
        private AsyncPolicyWrap<ContentStoreResponse<TResult>> GetHttpErrorPolicy<TResult>()
        {
            return Policy.HandleResult<ContentStoreResponse<TResult>>(contentStoreResponse => IsRetryableHttpError(contentStoreResponse))
                .Or<Polly.CircuitBreaker.BrokenCircuitException>()
                .WaitAndRetryForeverAsync((retryAttempt, context) => this.Configurations.RetryWaitPeriod, (result, retryCount, duration, context) =>
                {
                    // An attempt refused by the open breaker carries no result, so it is logged
                    // apart from status-code failures.
                    if (result.Exception != null && result.Exception is Polly.CircuitBreaker.BrokenCircuitException)
                    {
                        GetLogger(context).Warn($"Retry {context[ContextRequestNameKey]} due to open circuit breaker. Wait Duration: {duration.TotalSeconds}s RetryAttempt: {retryCount}");
                    }
                    else
                    {
                        // The null-conditional chain and the Unknown fallback cover an outcome
                        // with no result.
                        GetLogger(context).Warn($"Retry {context[ContextRequestNameKey]} due to ContentStore API HTTP Error. HttpStatusCode: {result?.Result?.HttpStatusCode.ToString() ?? "Unknown"} Wait Duration: {duration.TotalSeconds}s RetryAttempt: {retryCount}");
                    }
                })
                .WrapAsync(
                    Policy.HandleResult<ContentStoreResponse<TResult>>(contentStoreResponse => IsRetryableHttpError(contentStoreResponse))
                    .CircuitBreakerAsync(Configurations.CountToCircuitBreak, this.Configurations.CircuitBreakPeriod,
                        onBreak: (exception, duration, context) => GetLogger(context).Warn($"{context[ContextRequestNameKey]} circuit breaker broken. Duration: {duration.TotalSeconds}"),
                        onReset: (context) => GetLogger(context).Warn($"{context[ContextRequestNameKey]} circuit breaker reset")));
        }

        /// <summary>
        /// Retry policy that retries on retryable Upload API errors
        /// </summary>
        private AsyncPolicyWrap<UploadAPIResponse> GetHttpErrorPolicy()
        {
            // Same breaker-and-retry shape as the content-store version, but retryability comes
            // from the error code and message in the response body.
            return Policy.HandleResult<UploadAPIResponse>(uploadAPIResponse => IsRetryableHttpError(uploadAPIResponse))
                .Or<Polly.CircuitBreaker.BrokenCircuitException>()
                .WaitAndRetryForeverAsync((retryCount, context) => this.Configurations.RetryWaitPeriod, (result, retryCount, duration, context) => 
                {
                    if (result.Exception != null && result.Exception is Polly.CircuitBreaker.BrokenCircuitException)
                    {
                        GetLogger(context).Warn($"Retry {context[ContextRequestNameKey]} due to open circuit breaker. Wait Duration: {duration.TotalSeconds}s RetryAttempt: {retryCount}");
                    }
                    else
                    {
                        // The field labelled HttpStatusCode in this log line holds the error
                        // message text.
                        GetLogger(context).Warn($"Retry {context[ContextRequestNameKey]} due to Upload API HTTP Error. HttpStatusCode: {result?.Result?.Error?.Message ?? "Unknown"} Wait Duration: {duration.TotalSeconds}s RetryAttempt: {retryCount}");
                    }
                })
                .WrapAsync(Policy.HandleResult<UploadAPIResponse>(uploadAPIResponse => IsRetryableHttpError(uploadAPIResponse))
                .CircuitBreakerAsync(this.Configurations.CountToCircuitBreak, this.Configurations.CircuitBreakPeriod,
                    onBreak: (exception, duration, context) => GetLogger(context).Warn($"{context[ContextRequestNameKey]} circuit breaker broken. Duration: {duration.TotalSeconds}"),
                    onReset: (context) => GetLogger(context).Warn($"{context[ContextRequestNameKey]} circuit breaker reset")));
        }

        /// <summary>
        /// OK, 503, 403 and 404 pass this layer unretried. 503 is then matched by the throttle
        /// layer, and the others reach the caller. Any other code, e.g. 500 or 408, is retried
        /// here.
        /// </summary>
        private bool IsRetryableHttpError<TResult>(ContentStoreResponse<TResult> contentStoreResponse)
        {
            switch (contentStoreResponse.HttpStatusCode)
            {
                case HttpStatusCode.OK:
                case HttpStatusCode.ServiceUnavailable:
                case HttpStatusCode.Forbidden:
                case HttpStatusCode.NotFound:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Retryable only when ErrorCode is FrontendHttpError, compared case-insensitively, and the
        /// message is not InternalServerError. A response without Error is never retried here. For
        /// example, code "frontendhttperror" with message "InternalServerError" gives false here
        /// but true in IsThrottleError.
        /// </summary>
        private bool IsRetryableHttpError(UploadAPIResponse uploadAPIResponse)
        {
            var retryable = false;

            if (uploadAPIResponse.Error != null)
            {
                var uploadAPIErrorCode = uploadAPIResponse.Error.ErrorCode;
                var message = uploadAPIResponse.Error.Message;

                retryable = uploadAPIErrorCode.Equals(UploadAPIErrorCode.FrontendHttpError.ToString(), StringComparison.InvariantCultureIgnoreCase) &&
                            !IsInternalServerError(uploadAPIErrorCode, message);
            }

            return retryable;
        }

        /// <summary>
        /// A single 503 opens the breaker, since the break count is 1. With a 5s wait and a 30s
        /// break, about six open-circuit retries are logged before the next real request. These
        /// waits run inside the per-attempt timeout, so a break longer than that timeout ends the
        /// attempt as a timeout for the exception retry.
        /// </summary>
        private AsyncPolicyWrap<ContentStoreResponse<TResult>> GetThrottlePolicy<TResult>()
        {
            return Policy.HandleResult<ContentStoreResponse<TResult>>(contentStoreResponse => IsThrottleError<TResult>(contentStoreResponse))
                .Or<Polly.CircuitBreaker.BrokenCircuitException>()
                .WaitAndRetryForeverAsync((retryCount, context) => this.Configurations.RetryWaitPeriod, (result, retryCount, duration, context) =>
                {
                    if (result.Exception != null && result.Exception is Polly.CircuitBreaker.BrokenCircuitException)
                    {
                        GetLogger(context).Warn($"Retry {context[ContextRequestNameKey]} due to open circuit breaker. Wait Duration: {duration.TotalSeconds}s RetryAttempt: {retryCount}");
                    }
                    else
                    {
                        GetLogger(context).Warn($"Retry {context[ContextRequestNameKey]} due to throttling. Wait Duration: {duration.TotalSeconds}s RetryAttempt: {retryCount}");
                    }
                })
                .WrapAsync(
                    Policy.HandleResult<ContentStoreResponse<TResult>>(contentStoreResponse => IsThrottleError<TResult>(contentStoreResponse))
                    .CircuitBreakerAsync(1, this.Configurations.CircuitBreakPeriod,
                        onBreak: (exception, duration, context) => GetLogger(context).Warn($"{context[ContextRequestNameKey]} circuit breaker broken. Duration: {duration.TotalSeconds}"),
                        onReset: (context) => GetLogger(context).Warn($"{context[ContextRequestNameKey]} circuit breaker reset")));
        }

        private AsyncPolicyWrap<UploadAPIResponse> GetThrottlePolicy()
        {
            // Upload API counterpart of the throttle policy above, opening the breaker on the
            // first response that IsThrottleError matches.
            return Policy.HandleResult<UploadAPIResponse>(uploadAPIResponse => IsThrottleError(uploadAPIResponse))
                .Or<Polly.CircuitBreaker.BrokenCircuitException>()
                .WaitAndRetryForeverAsync((retryAttempt, context) => this.Configurations.RetryWaitPeriod, (result, retryCount, duration, context) => 
                {
                    if (result.Exception != null && result.Exception is Polly.CircuitBreaker.BrokenCircuitException)
                    {
                        GetLogger(context).Warn($"Retry {context[ContextRequestNameKey]} due to open circuit breaker. Wait Duration: {duration.TotalSeconds}s RetryAttempt: {retryCount}");
                    }
                    else
                    {
                        GetLogger(context).Warn($"Retry {context[ContextRequestNameKey]} due to throttling. Wait Duration: {duration.TotalSeconds}s RetryAttempt: {retryCount}");
                    }
                })
                .WrapAsync(Policy.HandleResult<UploadAPIResponse>(uploadAPIResponse => IsThrottleError(uploadAPIResponse))
                .CircuitBreakerAsync(1, this.Configurations.CircuitBreakPeriod,
                onBreak: (exception, duration, context) => GetLogger(context).Warn($"{context[ContextRequestNameKey]} circuit breaker broken. Duration: {duration.TotalSeconds}"),
                onReset: (context) => GetLogger(context).Warn($"{context[ContextRequestNameKey]} circuit breaker reset")));
        }

        /// <summary>
        /// Three cases count as throttling: an explicit FrontendThrottleError code, a
        /// FrontendHttpError whose message is InternalServerError, or a FrontendHttpError whose
        /// message matches FrontendThrottleCode. A null code or message becomes an empty string so
        /// the comparisons cannot throw. No Error means no throttling.
        /// </summary>
        private bool IsThrottleError(UploadAPIResponse uploadAPIResponse)
        {
            var throttling = false;

            if (uploadAPIResponse.Error != null)
            {
                var uploadAPIErrorCode = uploadAPIResponse.Error.ErrorCode ?? string.Empty;
                var message = uploadAPIResponse.Error.Message ?? string.Empty;

                throttling = uploadAPIErrorCode.Equals(UploadAPIErrorCode.FrontendThrottleError.ToString(), StringComparison.InvariantCultureIgnoreCase) ||
                    IsInternalServerError(uploadAPIErrorCode, message) ||
                    IsTalmevelThrottleResponse(uploadAPIErrorCode, message);
            }

            return throttling;
        }

        private bool IsInternalServerError(string errorCode, string errorMessage)
        {
            // Both parts are case-insensitive. The message is compared to the enum name of
            // HttpStatusCode.InternalServerError, not to the number 500.
            return errorCode.Equals(UploadAPIErrorCode.FrontendHttpError.ToString(), StringComparison.InvariantCultureIgnoreCase) &&
                errorMessage.Equals(HttpStatusCode.InternalServerError.ToString(), StringComparison.InvariantCultureIgnoreCase);
        }

        private bool IsTalmevelThrottleResponse(string errorCode, string errorMessage)
        {
            // Same shape as IsInternalServerError, but the message is compared to the string form
            // of FrontendThrottleCode.
            return errorCode.Equals(UploadAPIErrorCode.FrontendHttpError.ToString(), StringComparison.InvariantCultureIgnoreCase) &&
                errorMessage.Equals(FrontendThrottleCode.ToString(), StringComparison.InvariantCultureIgnoreCase);
        }

        private bool IsThrottleError<TResult>(ContentStoreResponse<TResult> contentStoreResponse)
        {
            // Only 503 counts as throttling for content-store responses, and IsRetryableHttpError
            // excludes it, so the throttle and HTTP-error layers never both handle the same
            // status.
            return contentStoreResponse.HttpStatusCode == HttpStatusCode.ServiceUnavailable;
        }
    }
}
