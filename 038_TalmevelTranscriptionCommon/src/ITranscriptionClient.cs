/*
 * Declares the one operation this interface offers, saving an updated transcription request.
 */
using Talmevel.Server.Services;

namespace Talmevel.Transcription.Common
{
    public interface ITranscriptionClient
    {
        void UpdateTranscriptionRequest(TranscriptionRequestInfo requestInfo);
    }
}
