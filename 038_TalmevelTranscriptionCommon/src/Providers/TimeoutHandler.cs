using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Talmevel.Transcription.Common.Providers
{
    /// <summary>
    /// Message handler of the provider clients' shared HttpClient, which itself never times out: a request built with
    /// a timeout (<see cref="HttpRequestBuilder.WithTimeout"/>) is abandoned once that time has passed, with a
    /// <see cref="TimeoutException"/>; a request without one takes as long as the provider does.
    /// </summary>
    internal class TimeoutHandler : DelegatingHandler
    {
        internal const string TimeoutProperty = "Talmevel.Transcription.RequestTimeout";

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (!(request.Properties.TryGetValue(TimeoutProperty, out var value) && value is TimeSpan timeout))
            {
                return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }

            using (var timeoutSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                timeoutSource.CancelAfter(timeout);
                try
                {
                    return await base.SendAsync(request, timeoutSource.Token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
                {
                    throw new TimeoutException($"{request.Method} {request.RequestUri} took longer than {timeout}.");
                }
            }
        }
    }
}
