/*
 * Declares storage for transcription requests: keyed CRUD by Guid, status updates, and a parallel
 * set of get-all, get-latest, language edit and delete calls for both transcriptions and audio
 * descriptions. Unlike the other repositories here, each method takes the RepositoryRequestContext
 * first.
 */
namespace Talmevel.Data.Public.Repositories
{
    using Talmevel.Data.Public.Filters;
    using Talmevel.Data.Public.Models;
    using Talmevel.Shared;
    using System;

    public interface ITranscriptionRequestRepository : IRepository<Guid, TranscriptionRequest>
    {
        /// <summary>
        /// Sets a request's status from a provider job status and returns the resulting
        /// TranscriptionStatus.
        /// </summary>
        RepositoryItemResult<TranscriptionStatus> SetTranscriptionRequestStatus(RepositoryRequestContext context, Guid requestId, TranscriptionProviderJobStatus jobStatus);

        RepositoryQueryResult<TranscriptionRequest> GetTranscription(RepositoryRequestContext context, TranscriptionRequestFilter data);

        RepositoryItemResult<TranscriptionRequest> GetLatestTranscription(RepositoryRequestContext context, TranscriptionRequestFilter data);

        /// <summary>
        /// currentLanguage is nullable while newLanguage is required, so the current language may
        /// be left unspecified; the audio description edit follows the same shape.
        /// </summary>
        RepositoryItemResult<bool> EditTranscriptionLanguage(RepositoryRequestContext context, Guid deliveryId, ContentLanguage? currentLanguage, ContentLanguage newLanguage);

        RepositoryItemResult<bool> DeleteTranscription(RepositoryRequestContext context, TranscriptionRequestDeleteFilter data);

        RepositoryQueryResult<TranscriptionRequest> GetAudioDescription(RepositoryRequestContext context, TranscriptionRequestFilter data);

        RepositoryItemResult<TranscriptionRequest> GetLatestAudioDescription(RepositoryRequestContext context, TranscriptionRequestFilter data);

        RepositoryItemResult<bool> EditAudioDescriptionLanguage(RepositoryRequestContext context, Guid deliveryId, ContentLanguage? currentLanguage, ContentLanguage newLanguage);

        RepositoryItemResult<bool> DeleteAudioDescription(RepositoryRequestContext context, TranscriptionRequestDeleteFilter data);
    }
}
