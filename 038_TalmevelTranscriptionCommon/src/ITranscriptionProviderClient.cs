/*
 * Declares the contract for a transcription provider client and a factory that builds one client
 * per request. The factory receives input and output content store factories, a transcription
 * client and input and output scratch spaces. A client submits a request for a media URL,
 * refreshes the request's status from the provider, downloads the transcript to a named file, and
 * gives a wait interval per request.
 */
using System;
using System.Threading;
using Talmevel.Server.Services;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.Scratch;

namespace Talmevel.Transcription.Common
{
    public interface ITranscriptionProviderClient
    {
        void RequestTranscript(
            TranscriptionRequestInfo request,
            ContentStoreArguments contentStoreArguments,
            string mediaUrl,
            CancellationToken token);


        void UpdateTranscriptionRequestStatusFromProvider(TranscriptionRequestInfo request, CancellationToken token);

        void DownloadTranscript(TranscriptionRequestInfo request, string filename, CancellationToken token);

        /// <summary>
        /// The interval is chosen per request, so different requests can get different waits.
        /// </summary>
        TimeSpan GetSleepInterval(TranscriptionRequestInfo request);
    }

    public interface ITranscriptionProviderClientFactory
    {
        ITranscriptionProviderClient CreateProviderClientForRequest(
                TranscriptionRequestInfo request,
                IAsyncContentStoreFactory inputContentStoreFactory,
                IAsyncContentStoreFactory outputContentStoreFactory,
                ITranscriptionClient transcriptionClient,
                ScratchSpace inputScratch,
                ScratchSpace outputScratch);

    }
}
