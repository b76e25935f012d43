using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

using Talmevel.Data;
using Talmevel.Log.Application;
using Talmevel.Server.Services;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.Scratch;

namespace Talmevel.Transcription.Common.Providers
{
    /// <summary>
    /// Base of the provider clients that talk to a captioning vendor's web API. Each public step (request, status,
    /// download) checks the request's credentials, signs in, runs the provider's own step and signs out again; the
    /// provider's failure answers go to <see cref="OnFailedWebRequest"/>, which decides what becomes of the request.
    /// Network errors are not handled here: they reach the caller, which tries the step again later.
    /// </summary>
    /// <typeparam name="T">The provider's job status reply.</typeparam>
    internal abstract class HttpProviderClientBase<T> : TranscriptionProviderClientBase where T : class
    {
        /// <summary>
        /// The least time between two status queries to this provider.
        /// </summary>
        protected TimeSpan PollingInterval { get; }

        private HttpClient HttpClient { get; }

        protected abstract string ProviderName { get; }

        /// <summary>
        /// Unlike <see cref="TranscriptionProviderClientBase"/>, the input store factory comes first.
        /// </summary>
        protected HttpProviderClientBase(
            IAsyncContentStoreFactory inputContentStoreFactory,
            IAsyncContentStoreFactory outputContentStoreFactory,
            ITranscriptionClient transcriptionClient,
            ScratchSpace inputScratch,
            ScratchSpace outputScratch,
            HttpClient httpClient,
            TranscriptionSleepInterval[] sleepIntervals,
            TimeSpan pollingInterval)
            : base(outputContentStoreFactory, inputContentStoreFactory, transcriptionClient, inputScratch, outputScratch, sleepIntervals)
        {
            HttpClient = httpClient;
            PollingInterval = pollingInterval;
        }

        /// <summary>
        /// Checks that the request holds what this provider needs; a request that does not is marked failed here.
        /// </summary>
        protected abstract bool HasValidCredentials(TranscriptionRequestInfo request);

        /// <summary>
        /// Signs in to the provider; providers that take a key on every call have nothing to do.
        /// </summary>
        protected virtual bool Authenticate(TranscriptionRequestInfo request, CancellationToken token) => true;

        protected virtual void Deauthenticate(TranscriptionRequestInfo request, CancellationToken token)
        {
        }

        protected abstract void OnFailedWebRequest(HttpResponseMessage webResponse, TranscriptionRequestInfo request);

        protected abstract void RequestTranscriptInternal(TranscriptionRequestInfo request, ContentStoreArguments contentStoreArguments, string mediaUrl, CancellationToken token);

        /// <summary>
        /// Returns null when the provider could not be asked.
        /// </summary>
        protected abstract T GetJobInfo(TranscriptionRequestInfo request, CancellationToken token);

        protected abstract void UpdateRequestFromJobStatus(TranscriptionRequestInfo request, T jobInfo);

        protected abstract void DownloadTranscriptInternal(TranscriptionRequestInfo request, string filename, CancellationToken token);

        public override void RequestTranscript(TranscriptionRequestInfo request, ContentStoreArguments contentStoreArguments, string mediaUrl, CancellationToken token)
        {
            SignedIn(request, token, () => RequestTranscriptInternal(request, contentStoreArguments, mediaUrl, token));
        }

        public override void UpdateTranscriptionRequestStatusFromProvider(TranscriptionRequestInfo request, CancellationToken token)
        {
            SignedIn(request, token, () =>
            {
                var jobInfo = GetJobInfo(request, token);
                if (jobInfo != null)
                {
                    UpdateRequestFromJobStatus(request, jobInfo);
                }
            });
        }

        public override void DownloadTranscript(TranscriptionRequestInfo request, string filename, CancellationToken token)
        {
            SignedIn(request, token, () => DownloadTranscriptInternal(request, filename, token));
        }

        /// <summary>
        /// The provider is not asked more often than its polling interval, however short the sleep table's entry.
        /// </summary>
        public override TimeSpan GetSleepInterval(TranscriptionRequestInfo request)
        {
            var interval = base.GetSleepInterval(request);
            return interval > PollingInterval ? interval : PollingInterval;
        }

        private void SignedIn(TranscriptionRequestInfo request, CancellationToken token, Action step)
        {
            if (!HasValidCredentials(request))
            {
                return;
            }

            if (!Authenticate(request, token))
            {
                // A refusal the provider's failure handling has already reported stays as it is.
                if (request.Status != TranscriptionStatus.Failed)
                {
                    TranscriptionClient.SetRequestAsFailedAndUpdate(request,
                        $"{ProviderName} did not accept the credentials of {request.TranscriptionProvider} request {request.PublicId}.",
                        TranscriptionErrorType.CredentialsError);
                }
                return;
            }

            try
            {
                step();
            }
            finally
            {
                Deauthenticate(request, token);
            }
        }

        /// <summary>
        /// Sends the request and returns the provider's answer, whatever its status.
        /// </summary>
        protected HttpResponseMessage SendRequest(HttpRequestMessage httpRequest, CancellationToken token)
        {
            // The answer is read in full before the request (and any file it sends) is let go.
            using (httpRequest)
            {
                return HttpClient.SendAsync(httpRequest, token).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Sends the request; true when the provider answered with a success status.
        /// </summary>
        protected bool SendRequest(HttpRequestMessage httpRequest, CancellationToken token, out HttpResponseMessage response)
        {
            response = SendRequest(httpRequest, token);
            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Sends the request; a failure answer goes to <see cref="OnFailedWebRequest"/> and gives false.
        /// </summary>
        protected bool SendRequestWithValidation(HttpRequestMessage httpRequest, TranscriptionRequestInfo request, CancellationToken token, out HttpResponseMessage response)
        {
            if (SendRequest(httpRequest, token, out response))
            {
                return true;
            }

            OnFailedWebRequest(response, request);
            return false;
        }

        /// <summary>
        /// Reads the answer's JSON body; null (the default) when there is none or it does not read as a TContent.
        /// </summary>
        protected TContent ParseContent<TContent>(HttpResponseMessage response)
        {
            var text = response.Content?.ReadAsStringAsync().GetAwaiter().GetResult();
            if (string.IsNullOrWhiteSpace(text))
            {
                return default(TContent);
            }

            try
            {
                return JsonConvert.DeserializeObject<TContent>(text);
            }
            catch (JsonException ex)
            {
                ApplicationLogger.LogSafe(EventDefinition.TranscriptionProviderClient_ParseContent_Failure, ProviderName, typeof(TContent).Name, ex);
                return default(TContent);
            }
        }

        protected void WriteContentToFile(HttpResponseMessage response, string filename)
        {
            using (var file = File.Create(filename))
            {
                response.Content.CopyToAsync(file).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// True for a failure to reach the provider or to get its answer in time, which is worth trying again later.
        /// </summary>
        protected static bool IsNetworkError(Exception ex)
        {
            if (ex is AggregateException aggregate)
            {
                return aggregate.Flatten().InnerExceptions.Any(IsNetworkError);
            }

            return ex is HttpRequestException
                || ex is WebException
                || ex is SocketException
                || ex is TimeoutException
                || (ex.InnerException != null && IsNetworkError(ex.InnerException));
        }
    }

    /// <summary>
    /// Builds the provider clients' web requests: the URL with its query, headers, a body (JSON, a file, a form) and
    /// the time the request may take (see <see cref="TimeoutHandler"/>).
    /// </summary>
    internal class HttpRequestBuilder
    {
        private readonly HttpMethod method;
        private readonly string url;
        private readonly List<KeyValuePair<string, string>> query = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        private HttpContent content;
        private MultipartFormDataContent form;
        private TimeSpan? timeout;

        private HttpRequestBuilder(HttpMethod method, string url)
        {
            this.method = method;
            this.url = url;
        }

        public static HttpRequestBuilder Get(string baseUrl, string path) => new HttpRequestBuilder(HttpMethod.Get, Combine(baseUrl, path));

        public static HttpRequestBuilder Post(string baseUrl, string path) => new HttpRequestBuilder(HttpMethod.Post, Combine(baseUrl, path));

        /// <summary>
        /// A PUT to a whole URL, such as a presigned upload URL.
        /// </summary>
        public static HttpRequestBuilder Put(string url) => new HttpRequestBuilder(HttpMethod.Put, url);

        private static string Combine(string baseUrl, string path) => baseUrl.TrimEnd('/') + "/" + path.TrimStart('/');

        public HttpRequestBuilder WithQuery(string name, string value)
        {
            query.Add(new KeyValuePair<string, string>(name, value));
            return this;
        }

        public HttpRequestBuilder WithQueryIf(string name, string value, bool condition) => condition ? WithQuery(name, value) : this;

        public HttpRequestBuilder WithHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
            return this;
        }

        public HttpRequestBuilder WithContent(HttpContent httpContent)
        {
            content = httpContent;
            return this;
        }

        public HttpRequestBuilder WithJsonContent(object body) =>
            WithContent(new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"));

        public HttpRequestBuilder WithFileContent(string path)
        {
            var fileContent = new StreamContent(File.OpenRead(path));
            fileContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            return WithContent(fileContent);
        }

        public HttpRequestBuilder WithMpfdStringContent(string name, string value)
        {
            Form.Add(new StringContent(value ?? string.Empty), name);
            return this;
        }

        public HttpRequestBuilder WithMpfdStringContentIf(string name, string value, bool condition) =>
            condition ? WithMpfdStringContent(name, value) : this;

        public HttpRequestBuilder WithMpfdFileContent(string name, string path)
        {
            Form.Add(new StreamContent(File.OpenRead(path)), name, Path.GetFileName(path));
            return this;
        }

        public HttpRequestBuilder WithTimeout(TimeSpan requestTimeout)
        {
            timeout = requestTimeout;
            return this;
        }

        private MultipartFormDataContent Form => form ?? (form = new MultipartFormDataContent());

        public HttpRequestMessage Build()
        {
            var target = query.Count == 0
                ? url
                : url + (url.Contains("?") ? "&" : "?") + string.Join("&", query.Select(q => Uri.EscapeDataString(q.Key) + "=" + Uri.EscapeDataString(q.Value ?? string.Empty)));
            var request = new HttpRequestMessage(method, target) { Content = form ?? content };
            foreach (var header in headers)
            {
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            if (timeout.HasValue)
            {
                request.Properties[TimeoutHandler.TimeoutProperty] = timeout.Value;
            }
            return request;
        }
    }
}
