using System;
using System.Threading;
using Talmevel.Server.Services;
using Talmevel.Settings;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Transcription.Common.Providers
{
    /// <summary>
    /// Client of the file-import "provider": the transcript of such a request is a caption file the user gave, which
    /// the import takes as it is. There is no vendor to order it from, ask about it or fetch it from, so each of those
    /// steps is refused.
    /// </summary>
    internal class ImportProviderClient : ITranscriptionProviderClient
    {
        public void RequestTranscript(TranscriptionRequestInfo request, ContentStoreArguments contentStoreArguments, string mediaUrl, CancellationToken token)
        {
            throw NoProvider(request);
        }

        public void UpdateTranscriptionRequestStatusFromProvider(TranscriptionRequestInfo request, CancellationToken token)
        {
            throw NoProvider(request);
        }

        public void DownloadTranscript(TranscriptionRequestInfo request, string filename, CancellationToken token)
        {
            throw NoProvider(request);
        }

        public TimeSpan GetSleepInterval(TranscriptionRequestInfo request)
        {
            return SettingsProvider<Settings>.Default.TranscriptionSleepInterval;
        }

        private static NotSupportedException NoProvider(TranscriptionRequestInfo request) =>
            new NotSupportedException($"Request {request.PublicId} imports its transcript from a file; there is no provider to ask.");
    }
}
