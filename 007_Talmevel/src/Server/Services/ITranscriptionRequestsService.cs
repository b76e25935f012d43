/*
 * Declares the WCF contract for reading and updating transcription requests and for fetching the
 * download URLs, media details and files tied to one request. Every operation carries an
 * affiliationId and a serviceId. Most name the request by requestId, while GetTranscriptionRequest
 * uses publicId and the update and delete calls send the whole TranscriptionRequestInfo. Parameter
 * names become message part names, so renaming one changes the wire contract.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Talmevel.Data;
using Talmevel.MeetingImport.Lib.Models;
using Talmevel.Shared;

namespace Talmevel.Server.Services
{
    [ServiceContract]
    public interface ITranscriptionRequestsService
    {
        [OperationContract]
        TranscriptionRequestInfo GetTranscriptionRequest(int affiliationId, Guid publicId, Guid serviceId);

        [OperationContract]
        bool UpdateTranscriptionRequest(int affiliationId, TranscriptionRequestInfo requestInfo, Guid serviceId);

        [OperationContract]
        bool DeleteTranscript(int affiliationId, TranscriptionRequestInfo requestInfo, Guid serviceId);

        /// <summary>
        /// The language is nullable, so an import can arrive without one; timestamps are sent as a
        /// collection of SimpleTimestamp values.
        /// </summary>
        [OperationContract]
        bool ImportTranscript(int affiliationId, Guid requestId, IEnumerable<SimpleTimestamp> timestamps, ContentLanguage? langauge, Guid serviceId);

        [OperationContract]
        string GetTranscriptDownloadUrl(int affiliationId, Guid requestId, Guid serviceId);

        [OperationContract]
        string GetMediaDownloadUrl(int affiliationId, Guid requestId, Guid serviceId);

        [OperationContract]
        bool IsTranscriptionEnabled(int affiliationId, Guid requestId, Guid serviceId);

        /// <summary>
        /// Returns a nullable double, so callers must handle a reply with no length.
        /// </summary>
        [OperationContract]
        double? GetAudioFileLength(int affiliationId, Guid requestId, Guid serviceId);

        [OperationContract]
        string GetSerializedTranscriptionDeliveryTimeline(int affiliationId, Guid requestId, Guid serviceId);

        [OperationContract]
        string GetTranscriptionTimelineDownloadUrl(int affiliationId, Guid requestId, Guid serviceId);

        [OperationContract]
        bool CreateVideoFileTask(int affiliationId, Guid requestId, Guid serviceId);

        [OperationContract]
        List<RecordingFile> GetZoomTranscriptionRequestFiles(int affiliationId, Guid requestId, string recordingId, Guid serviceId);

        [OperationContract]
        string GetTranscriptionSpeakerDownloadUrl(int affiliationId, Guid requestId, Guid serviceId);
    }
}
