/*
 * Each API method sends its request body as JSON in a POST to RootUrl plus a fixed path through
 * SendApiRequestAsync, which adds the cached cookie from GetUploadAuthToken. Each content-store
 * method builds a request for a signed URL and sends it through SendContentStoreRequestAsync. That
 * method turns an error status or an XML error document into the response's Error, and otherwise
 * hands the body to a parser given for each call. All calls share one HttpClient. The auth cookie
 * and the time it was last fetched are the only state that changes, and both are guarded by
 * authLock.
 */
namespace Talmevel.UploadApiClient
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    using Newtonsoft.Json;
    using NLog;
    using Talmevel.Data.Public.Models;
    using Talmevel.Data.Public.Models.UploadAPI;
    using Talmevel.Shared;

    /// <summary>
    /// Client of the server's upload API (JSON over HTTP, below RootUrl: initiate, update, signedurls, status) and
    /// of the content store behind its signed URLs (S3 requests: a file put whole, or a multipart upload started,
    /// put part by part and completed). API calls carry the login's auth cookie; a call the API refuses as
    /// unauthorized is made once more with a renewed cookie, unless one was renewed within the suppression
    /// period. Failures come back as the response's Error rather than as exceptions, so a caller can tell what
    /// to retry.
    /// </summary>
    public class UploadApiClient : IUploadApiClient
    {
        /// <summary>
        /// The status the frontend answers a throttled request with (too many requests).
        /// </summary>
        protected const HttpStatusCode FrontendThrottleCode = (HttpStatusCode)429;

        /// <summary>
        /// Passed with every error this client builds itself when the API's answer carries no error
        /// of its own.
        /// </summary>
        private const string ErrorSource = "UploadApiClient";

        /// <summary>
        /// Called with whether a fresh cookie is wanted; its result replaces the cached authCookie.
        /// </summary>
        private readonly Func<bool, ILogger, CancellationToken, Task<Cookie>> getAuthCookieAsync;
        private readonly HttpClient httpClient;
        private readonly object authLock = new object();
        private Cookie authCookie;
        /// <summary>
        /// MinValue puts the first fetch outside any suppression window, so it is never held back.
        /// </summary>
        private DateTime lastAuthRefresh = DateTime.MinValue;

        public UploadApiClient(string rootUrl, Func<bool, ILogger, CancellationToken, Task<Cookie>> getAuthCookieAsync, IFileManager fileManager,
            TimeSpan requestTimeout, TimeSpan suppressAuthTokenRefreshPeriod)
        {
            this.RootUrl = rootUrl;
            this.getAuthCookieAsync = getAuthCookieAsync;
            this.FileManager = fileManager;
            this.SuppressAuthTokenRefreshPeriod = suppressAuthTokenRefreshPeriod;
            // With UseCookies off, the handler sends the Cookie header that SendApiRequestAsync
            // sets by hand instead of one from its own container. The timeout bounds every
            // request, part uploads included.
            this.httpClient = new HttpClient(new HttpClientHandler { UseCookies = false }) { Timeout = requestTimeout };
        }

        public string RootUrl { get; }

        protected IFileManager FileManager { get; }

        protected TimeSpan SuppressAuthTokenRefreshPeriod { get; }

        public virtual Task<InitiateUploadResponse> InitiateUploadAsync(InitiateUploadRequest initiateUploadRequest, ILogger logger, CancellationToken cancellationToken)
        {
            return SendApiRequestAsync<InitiateUploadResponse>("initiate", initiateUploadRequest, logger, cancellationToken);
        }

        public virtual Task<UpdateUploadResponse> UpdateUploadAsync(UpdateUploadRequest updateUploadRequest, ILogger logger, CancellationToken cancellationToken)
        {
            return SendApiRequestAsync<UpdateUploadResponse>("update", updateUploadRequest, logger, cancellationToken);
        }

        public virtual Task<SignedUrlsResponse> GetSignedUrlAsync(SignedUrlsRequest signedUrlsRequest, ILogger logger, CancellationToken cancellationToken,
            bool includeList, bool includeComplete, bool includeAbort)
        {
            // Booleans format as "True" or "False", e.g.
            // "signedurls?includeList=True&includeComplete=False&includeAbort=False".
            string path = string.Format("signedurls?includeList={0}&includeComplete={1}&includeAbort={2}", includeList, includeComplete, includeAbort);
            return SendApiRequestAsync<SignedUrlsResponse>(path, signedUrlsRequest, logger, cancellationToken);
        }

        public virtual Task<SetStatusResponse> SetStatusAsync(SetStatusRequest setStatusRequest, ILogger logger, CancellationToken cancellationToken)
        {
            return SendApiRequestAsync<SetStatusResponse>("status", setStatusRequest, logger, cancellationToken);
        }

        public virtual async Task<ContentStoreResponse<WriteToContentStoreResponse>> WriteToContentStoreAsync(SignedUrl signedUrl, string filePath, ILogger logger,
            CancellationToken cancellationToken)
        {
            // FileShare.ReadWrite lets the file be opened while another handle still has it open
            // for writing.
            using (var fileStream = FileManager.GetFileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, FileOptions.Asynchronous))
            using (var request = new HttpRequestMessage(signedUrl.HttpMethod ?? HttpMethod.Put, signedUrl.Url) { Content = new StreamContent(fileStream) })
            {
                // The whole file is streamed as the body, and PUT is used when the signed URL
                // names no method. A success carries nothing else to read, so the parser returns
                // an empty response.
                return await SendContentStoreRequestAsync(request, (response, body) => new WriteToContentStoreResponse(), cancellationToken).ConfigureAwait(false);
            }
        }

        public virtual async Task<ContentStoreResponse<InitiateMultipartUploadResult>> InitiateMultiPartUploadToContentStoreAsync(SignedUrl signedUrl, ILogger logger,
            CancellationToken cancellationToken)
        {
            using (var request = new HttpRequestMessage(signedUrl.HttpMethod ?? HttpMethod.Post, signedUrl.Url))
            {
                return await SendContentStoreRequestAsync(request, (response, body) =>
                {
                    // Children are found by local name, so the XML namespace of the reply doesn't
                    // matter. A success body that isn't XML makes XDocument.Parse throw, which
                    // faults the returned task instead of becoming an Error.
                    XElement root = XDocument.Parse(body).Root;
                    return new InitiateMultipartUploadResult
                    {
                        Bucket = ChildValue(root, "Bucket"),
                        Key = ChildValue(root, "Key"),
                        UploadId = ChildValue(root, "UploadId")
                    };
                }, cancellationToken).ConfigureAwait(false);
            }
        }

        public virtual async Task<ContentStoreResponse<UploadMultiPartUploadResult>> UploadPartToContentStoreAsync(UploadPartSignedUrl uploadPartSignedUrl,
            string filePath, long fileOffset, long contentLengthInBytes, int uploadBufferSizeInBytes, ILogger logger, CancellationToken cancellationToken)
        {
            // The part is read fully into memory before sending, so contentLengthInBytes must fit
            // in one byte array; a 5 MB part allocates 5 MB for each call.
            byte[] part = new byte[contentLengthInBytes];
            using (var fileStream = FileManager.GetFileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, FileOptions.Asynchronous))
            {
                // Each part is read from its own offset; with equal 5 MB parts, the third starts
                // at byte 10,485,760.
                fileStream.Seek(fileOffset, SeekOrigin.Begin);
                int read = 0;
                // ReadAsync may return fewer bytes than asked, so reading loops until the part is
                // full.
                while (read < part.Length)
                {
                    int count = await fileStream.ReadAsync(part, read, part.Length - read, cancellationToken).ConfigureAwait(false);
                    if (count == 0)
                    {
                        // A file shorter than offset plus length ends the call with this exception
                        // instead of sending a short part; offset 0 and length 100 on a 60-byte
                        // file reports byte 100.
                        throw new EndOfStreamException(string.Format("{0} ends before byte {1}", filePath, fileOffset + contentLengthInBytes));
                    }

                    read += count;
                }
            }

            SignedUrl signedUrl = uploadPartSignedUrl.UploadPartUrl;
            // The buffer size only sets how StreamContent copies the part into the request.
            // Math.Max keeps it at least 1, since StreamContent rejects a size of zero or below.
            using (var content = new StreamContent(new MemoryStream(part), Math.Max(uploadBufferSizeInBytes, 1)))
            using (var request = new HttpRequestMessage(signedUrl.HttpMethod ?? HttpMethod.Put, signedUrl.Url) { Content = content })
            {
                // The part's ETag comes from a response header, not the body, and is kept with the
                // part's Index.
                return await SendContentStoreRequestAsync(request, (response, body) => new UploadMultiPartUploadResult
                {
                    Index = uploadPartSignedUrl.Index,
                    ETag = response.Headers.ETag?.Tag
                }, cancellationToken).ConfigureAwait(false);
            }
        }

        public virtual async Task<ContentStoreResponse<CompleteMultipartUploadResult>> CompleteMultiPartUploadToContentStoreAsync(SignedUrl signedUrl,
            CompleteMultipartUpload completeMultipartUpload, ILogger logger, CancellationToken cancellationToken)
        {
            using (var request = new HttpRequestMessage(signedUrl.HttpMethod ?? HttpMethod.Post, signedUrl.Url)
            {
                Content = new StringContent(completeMultipartUpload.GetXmlString(), Encoding.UTF8, "application/xml")
            })
            {
                return await SendContentStoreRequestAsync(request, (response, body) =>
                {
                    // SendContentStoreRequestAsync has already checked the body for an Error
                    // document, even on a success status, so this parser only sees a result
                    // document.
                    XElement root = XDocument.Parse(body).Root;
                    return new CompleteMultipartUploadResult
                    {
                        Location = ChildValue(root, "Location"),
                        Bucket = ChildValue(root, "Bucket"),
                        Key = ChildValue(root, "Key"),
                        ETag = ChildValue(root, "ETag")
                    };
                }, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The login's auth cookie: taken once and kept; a renewal is asked for only when the last one is older than
        /// the suppression period.
        /// </summary>
        protected async Task<Cookie> GetUploadAuthToken(bool renew, ILogger logger, CancellationToken cancellationToken)
        {
            Cookie cookie;
            bool suppressAuthRefreshFlag;
            lock (authLock)
            {
                cookie = authCookie;
                // The window is measured from the last fetch, whether or not it was a renewal.
                // With a 30 s period, a renewal asked 10 s after a fetch gets the cached cookie
                // back.
                suppressAuthRefreshFlag = DateTime.UtcNow - lastAuthRefresh < SuppressAuthTokenRefreshPeriod;
            }

            // With no cached cookie, one is fetched even inside the window. Without renew, a
            // cached cookie is reused for as long as it stays cached.
            if (cookie != null && (!renew || suppressAuthRefreshFlag))
            {
                return cookie;
            }

            // The fetch runs outside the lock, so callers arriving together may each fetch;
            // whichever stores last is kept.
            cookie = await getAuthCookieAsync(renew, logger, cancellationToken).ConfigureAwait(false);
            lock (authLock)
            {
                authCookie = cookie;
                lastAuthRefresh = DateTime.UtcNow;
            }

            return cookie;
        }

        private async Task<TResponse> SendApiRequestAsync<TResponse>(string path, UploadAPIRequest requestBody, ILogger logger, CancellationToken cancellationToken)
            where TResponse : UploadAPIResponse, new()
        {
            // TrimEnd leaves a single slash whether or not RootUrl ends in one.
            string url = RootUrl.TrimEnd('/') + "/" + path;
            // There are at most two attempts. The first uses the cached cookie; only a 401 or 403
            // on it leads to a second with renew true. The second attempt returns on every path.
            // Exceptions from sending, such as a timeout or cancellation, are not caught.
            for (int attempt = 0; ; attempt++)
            {
                Cookie cookie = await GetUploadAuthToken(attempt > 0, logger, cancellationToken).ConfigureAwait(false);
                using (var request = new HttpRequestMessage(HttpMethod.Post, url))
                {
                    // A new request and new content are built for each attempt, because an
                    // HttpRequestMessage can be sent only once.
                    request.Content = new StringContent(JsonConvert.SerializeObject(requestBody), Encoding.UTF8, "application/json");
                    if (cookie != null)
                    {
                        // The cookie goes as a raw "name=value" header; with a null cookie the
                        // request is sent without one.
                        request.Headers.Add("Cookie", cookie.Name + "=" + cookie.Value);
                    }

                    logger?.Info("{0} {1}", path, requestBody);
                    using (HttpResponseMessage response = await httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false))
                    {
                        // The body is read before the status is judged, so a failing answer can
                        // still be parsed for the API's own Error.
                        string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        bool unauthorized = response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden;
                        // The first refusal's body is dropped. A second 401 or 403 falls through
                        // to the checks below.
                        if (unauthorized && attempt == 0)
                        {
                            continue;
                        }

                        TResponse result = TryDeserialize<TResponse>(body);
                        // A success status whose body isn't readable JSON is not returned as it
                        // is; it falls through to the error cases.
                        if (response.IsSuccessStatusCode && result != null)
                        {
                            return result;
                        }

                        logger?.Warn("{0} answered {1}: {2}", path, (int)response.StatusCode, body);
                        // A failing status whose body still parses with an Error keeps the
                        // server's own error.
                        if (result != null && result.Error != null)
                        {
                            return result;
                        }

                        // Otherwise an error is built. It is UnauthorizedToUpload for a second 401
                        // or 403, and FrontendHttpError for any other failing status or for a
                        // success with an unreadable body. The status name goes with it, e.g.
                        // "InternalServerError" for a 500.
                        string errorCode = unauthorized ? UploadAPIErrorCode.UnauthorizedToUpload.ToString() : UploadAPIErrorCode.FrontendHttpError.ToString();
                        return new TResponse { Error = new APIError.APIErrorInternal(errorCode, response.StatusCode.ToString(), false, ErrorSource) };
                    }
                }
            }
        }

        private async Task<ContentStoreResponse<TResult>> SendContentStoreRequestAsync<TResult>(HttpRequestMessage request,
            Func<HttpResponseMessage, string, TResult> readResult, CancellationToken cancellationToken)
        {
            // Exceptions from sending or from readResult are not caught here; they fault the
            // returned task.
            using (HttpResponseMessage response = await httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false))
            {
                string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                // The body is checked for an error document even on a success status, so such a
                // reply is still returned as an Error.
                Error error = ReadContentStoreError(body);
                if (!response.IsSuccessStatusCode || error != null)
                {
                    // Without an error document, the status name is the code and the raw body is
                    // the message; a 403 with an empty body gives Code "Forbidden" and an empty
                    // Message.
                    return new ContentStoreResponse<TResult>(response.StatusCode, error ?? new Error { Code = response.StatusCode.ToString(), Message = body });
                }

                return new ContentStoreResponse<TResult>(response.StatusCode, readResult(response, body));
            }
        }

        /// <summary>
        /// The content store's error document (&lt;Error&gt;&lt;Code/&gt;&lt;Message/&gt;...), or null.
        /// </summary>
        private static Error ReadContentStoreError(string body)
        {
            // Only a body that starts with '<' after leading whitespace is parsed, so an empty or
            // JSON body is never taken as an error document.
            if (string.IsNullOrWhiteSpace(body) || !body.TrimStart().StartsWith("<"))
            {
                return null;
            }

            try
            {
                XElement root = XDocument.Parse(body).Root;
                // Any other root, such as a result document, means the reply is no error.
                if (root.Name.LocalName != "Error")
                {
                    return null;
                }

                return new Error
                {
                    Code = ChildValue(root, "Code"),
                    Message = ChildValue(root, "Message"),
                    Resource = ChildValue(root, "Resource"),
                    RequestId = ChildValue(root, "RequestId")
                };
            }
            catch (System.Xml.XmlException)
            {
                // Malformed XML counts as no error document, and the status code alone decides.
                return null;
            }
        }

        private static string ChildValue(XElement element, string localName)
        {
            // The first child with that local name wins, whatever its namespace; a missing child
            // gives null.
            return element.Elements().FirstOrDefault(e => e.Name.LocalName == localName)?.Value;
        }

        private static T TryDeserialize<T>(string body) where T : class
        {
            try
            {
                // An empty or whitespace body gives null without parsing. Malformed JSON also
                // gives null, which SendApiRequestAsync handles like an unreadable answer.
                return string.IsNullOrWhiteSpace(body) ? null : JsonConvert.DeserializeObject<T>(body);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
