using System;
using Talmevel.Server.Services;
using Talmevel.Log.Application;

namespace Talmevel.Transcription.Common
{
    /// <summary>
    /// Extension methods for <see cref="ITranscriptionClient"/>.
    /// </summary>
    public static class ITranscriptionClientExtensionMethods
    {
        /// <summary>
        /// Mark transcriptionRequestInfo as failed, then update changes.
        /// </summary>
        /// <param name="client">The client which used to update transcriptionRequestInfo.</param>
        /// <param name="request">The transcriptionRequestInfo need to be updated.</param>
        /// <param name="statusInfo">The status info to be updated.</param>
        /// <param name="error">The type of error happened.</param>
        public static void SetRequestAsFailedAndUpdate(this ITranscriptionClient client,
            TranscriptionRequestInfo request, string statusInfo, Data.TranscriptionErrorType error)
        {
            // Status, info and error type are set before the update so the task service receives
            // all three in one call.
            request.Status = Data.TranscriptionStatus.Failed;
            request.StatusInfo = statusInfo;
            request.ErrorType = error;
            // Logged before the update is sent, so the failure is recorded even if the update call
            // throws.
            ApplicationLogger.Log(EventDefinition.TranscriptionService_RequestFailed, request.PublicId, statusInfo);
            // Sends the whole request object, so any other unsaved changes on it are sent too.
            client.UpdateTranscriptionRequest(request);
        }

        /// <summary>
        /// Mark transcriptionRequestInfo as NoAudio, then update changes.
        /// </summary>
        /// <param name="client">The client which used to update transcriptionRequestInfo.</param>
        /// <param name="request">The transcriptionRequestInfo need to be updated.</param>
        /// <param name="statusInfo">The status info need to be updated.</param>
        public static void SetRequestAsNoAudioAndUpdate(this ITranscriptionClient client,TranscriptionRequestInfo request, string statusInfo)
        {
            request.Status = Data.TranscriptionStatus.NoAudio;
            request.StatusInfo = statusInfo;
            // No-audio always carries this error type, so callers checking ErrorType see it
            // without reading Status.
            request.ErrorType = Data.TranscriptionErrorType.NoAudioOrVideo;
            // Unlike the failed path, this one stamps the provider update time.
            request.LastProviderUpdateTime = DateTime.UtcNow;
            client.UpdateTranscriptionRequest(request);
        }

        /// <summary>
        /// Mark transcriptionRequestInfo as Requested, then update changes.
        /// </summary>
        /// <param name="client">The client which used to update transcriptionRequestInfo.</param>
        /// <param name="request">The transcriptionRequestInfo need to be updated.</param>
        public static void SetRequestAsRequestedAndUpdate(this ITranscriptionClient client, TranscriptionRequestInfo request)
        {
            // One timestamp is shared so the last-update time and the sent time match exactly.
            var now = DateTime.UtcNow;
            request.Status = Data.TranscriptionStatus.Requested;
            request.LastProviderUpdateTime = now;
            request.RequestSentTime = now;
            client.UpdateTranscriptionRequest(request);
        }

        /// <summary>
        /// Mark transcriptionRequestInfo as Ready, then update changes.
        /// </summary>
        /// <param name="client">The client which used to update transcriptionRequestInfo.</param>
        /// <param name="request">The transcriptionRequestInfo need to be updated.</param>
        public static void SetRequestAsReadyAndUpdate(this ITranscriptionClient client, TranscriptionRequestInfo request)
        {
            // Shared timestamp keeps the last-update time equal to the ready time.
            var now = DateTime.UtcNow;
            request.Status = Data.TranscriptionStatus.Ready;
            request.LastProviderUpdateTime = now;
            request.TranscriptReadyTime = now;
            client.UpdateTranscriptionRequest(request);
        }

        /// <summary>
        /// Mark transcriptionRequestInfo as Received, then update changes.
        /// </summary>
        /// <param name="client">The client which used to update transcriptionRequestInfo.</param>
        /// <param name="request">The transcriptionRequestInfo need to be updated.</param>
        /// <param name="transcriptFilename">The name of transcript file.</param>
        public static void SetRequestAsReceivedAndUpdate(this ITranscriptionClient client, TranscriptionRequestInfo request, string transcriptFilename)
        {
            // Shared timestamp keeps the last-update time equal to the received time.
            var now = DateTime.UtcNow;
            request.Status = Data.TranscriptionStatus.Received;
            request.LastProviderUpdateTime = now;
            request.TranscriptReceivedTime = now;
            request.TranscriptFilename = transcriptFilename;
            client.UpdateTranscriptionRequest(request);
        }
    }
}
