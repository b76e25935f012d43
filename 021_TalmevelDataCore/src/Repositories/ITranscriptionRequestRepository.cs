using System;

using Talmevel.Data.Core.Models;
using Talmevel.Data.Public.Filters;
using Talmevel.Data.Public;
using Talmevel.Shared;

namespace Talmevel.Data.Core.Repositories
{
    /// <summary>
    /// Repository for database interactions related to transcription request.
    /// </summary>
    public interface ITranscriptionRequestRepository
    {
        /// <summary>
        /// Updates the status of a transcription request reported by the sevice provider.
        /// </summary>
        /// <param name="requestId">The request Id on which to update the status</param>
        /// <param name="requestStatus">The request status to use on the update</param>
        /// <param name="errorType">The error type needs to be provided, if transcription failure has happened.</param>
        /// <param name="statusInfo">Custom status information from the provider, if available, otherwise null.</param>
        /// <returns>Repository result containing the updated request status if successful</returns>
        RepositoryItemResult<TranscriptionStatus> SetStatusFromProvider(Guid requestId, TranscriptionStatus requestStatus, TranscriptionErrorType? errorType, string statusInfo);

        /// <summary>
        /// Gets the TranscriptionRequest by its ID.
        /// </summary>
        /// <param name="requestId">The ID of the transcription request to read from the database.</param>
        /// <remarks>This method should not be exposed publicly. It is needed for the completion endpoints in Client REST API</remarks>
        /// <returns>Result containing the TranscriptionRequest object if successful</returns>
        RepositoryItemResult<TranscriptionRequest> ReadById(Guid requestId);

        /// <summary>
        /// Query for previous transcription requests.
        /// </summary>
        /// <param name="context">The repository request context.</param>
        /// <param name="data">Filter for previous transcriptions to get.</param>
        /// <returns>The list of transcriptions for the specified delivery.</returns>
        RepositoryQueryResult<TranscriptionRequest> GetTranscriptions(RepositoryRequestContext context, TranscriptionRequestFilter data);

        /// <summary>
        /// Query for the latest transcription request.
        /// </summary>
        /// <param name="context">The repository request context.</param>
        /// <param name="data">Filter for previous transcriptions to get.</param>
        /// <returns>The current transcription associated with the specified delectivery.</returns>
        RepositoryItemResult<TranscriptionRequest> GetLatestTranscription(RepositoryRequestContext context, TranscriptionRequestFilter data);

        /// <summary>
        /// Deletes transcription data related to a session.
        /// </summary>
        /// <param name="context">The repository request context.</param>
        /// <param name="data">Delete filter for deleting transcriptions.</param>
        /// <returns>Whether the delete operation was successful.</returns>
        RepositoryItemResult<bool> DeleteTranscriptions(RepositoryRequestContext context, TranscriptionRequestDeleteFilter data);

        /// <summary>
        /// Deletes all transcription data related to a session.
        /// </summary>
        /// <param name="deliveryId">The delivery to delete transcription data from</param>
        /// <param name="context">The repository request context.</param>
        /// <returns>Whether the delete operation was successful.</returns>
        RepositoryItemResult<bool> DeleteAllTranscriptions(Guid deliveryId, RepositoryRequestContext context);

        /// <summary>
        /// Edits the language of the all the transcriptions belonging in a single delivery
        /// note: the current language needs to be passed in order to disable the language-change
        /// option in the reader (1 step process). Only the service provider of a single transcription will
        /// be informed of the change, due to having unqiue request Ids.
        /// </summary>
        /// <param name="context">The repository request context.</param>
        /// <param name="deliveryId">Delivery Id on which to change the language.</param>
        /// <param name="currentLanguage">This is the current language. Is tagged as optional to enable clean-up of older data.</param>
        /// <param name="newLanguage">The change language request param.</param>
        /// <returns>Whether the edit operation was successful.</returns>
        RepositoryItemResult<bool> EditTranscriptionLanguage(RepositoryRequestContext context, Guid deliveryId, ContentLanguage? currentLanguage, ContentLanguage newLanguage);

        /// <summary>
        /// Uploads transcript info to the Contentstore.
        /// This is a precondition for deferring the metadata addition to the TranscriptionRequest table.
        /// </summary>
        /// <param name="transcriptionRequestUploadParameters">Upload parameters, including fileUploadId and delivery details.</param>
        /// <param name="context">The repository request context.</param>
        /// <returns>Item result containing the inserted transcription request.</returns>
        RepositoryItemResult<TranscriptionRequest> UploadTranscript(TranscriptionRequestUpload transcriptionRequestUploadParameters, RepositoryRequestContext context);

        /// <summary>
        /// Query for previous audio description requests.
        /// </summary>
        /// <param name="context">The repository request context.</param>
        /// <param name="data">Filter for previous audio descriptions to get.</param>
        /// <returns>The list of transcriptions for the specified delivery.</returns>
        RepositoryQueryResult<TranscriptionRequest> GetAudioDescription(RepositoryRequestContext context, TranscriptionRequestFilter data);

        /// <summary>
        /// Query for the latest audio description request.
        /// </summary>
        /// <param name="context">The repository request context.</param>
        /// <param name="data">Filter for previous audio descriptions to get.</param>
        /// <returns>The current audio description associated with the specified delectivery.</returns>
        RepositoryItemResult<TranscriptionRequest> GetLatestAudioDescription(RepositoryRequestContext context, TranscriptionRequestFilter data);

        /// <summary>
        /// Edits the language of the all the audio descriptions belonging in a single delivery
        /// note: the current language needs to be passed in order to disable the language-change
        /// option in the reader (1 step process). Only the service provider of a single audio description will
        /// be informed of the change, due to having unqiue request Ids.
        /// </summary>
        /// <param name="context">The repository request context.</param>
        /// <param name="deliveryId">Delivery Id on which to change the language.</param>
        /// <param name="currentLanguage">This is the current language. Is tagged as optional to enable clean-up of older data.</param>
        /// <param name="newLanguage">The change language request param.</param>
        /// <returns>Whether the edit operation was successful.</returns>
        RepositoryItemResult<bool> EditAudioDescriptionLanguage(RepositoryRequestContext context, Guid deliveryId, ContentLanguage? currentLanguage, ContentLanguage newLanguage);

        /// <summary>
        /// Deletes releated audio descriptions of an audio description.
        /// </summary>
        /// <param name="context">The repository request context.</param>
        /// <param name="data">Delete filter for deleting audio descriptions.</param>
        /// <returns>Whether the delete operation was successful.</returns>
        RepositoryItemResult<bool> DeleteAudioDescription(RepositoryRequestContext context, TranscriptionRequestDeleteFilter data);
    }
}
