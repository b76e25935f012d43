/*
 * Declares the legacy import service contract: operations to submit import jobs for a session or
 * an upload, mark jobs uploaded, read them back and cancel them, most returning an
 * ImportOperation. Both the interface and every operation carry Obsolete with the error flag set,
 * so any code that names them fails to compile. The operations come in ten pairs, where the
 * WithAffiliation form takes an extra leading affiliationId, and the Ex forms take a userId that
 * the plain forms lack.
 */
using System;

using Talmevel.Data;
using System.ServiceModel;
using Talmevel.Server.Services;

namespace Talmevel.Import
{
    /// <summary>
    /// With error set to true, referencing this interface anywhere is a compile error, not a
    /// warning, so no implementation or client can be built against it.
    /// </summary>
    [Obsolete("Bug 97734:Remove Legacy IImportService and backing Import class (import.cs)", true)]
    [ServiceContract]
    public interface IImportSystem
    {
        #region Start Affiliation methods

        /// <summary>
        /// Same as JobUploadedDelay with the affiliation id added in front; the scheduled start
        /// time is nullable.
        /// </summary>
        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        void JobUploadedDelayWithAffiliation(int affiliationId, Guid userId, int jobId, int priority, DateTime? scheduledStartTime);

        /// <summary>
        /// Unlike the session form below, this takes the public id of the upload, and the access
        /// point and user agent id are nullable.
        /// </summary>
        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        ImportOperation SubmitJobFromUploadWithAffiliation(int affiliationId, Guid userId, Guid sessionId, string inputFile, StreamType importType, double startTime, int jobPriority, Guid uploadPublicId, bool isDelayed, bool allowFastPath, UnisonAccessPoint? unisonAccessPoint, int? userAgentId);

        /// <summary>
        /// Differs from the upload form by a nullable stream public id at the end in place of the
        /// upload public id.
        /// </summary>
        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        ImportOperation SubmitJobForSessionWithAffiliation(int affiliationId, Guid userId, Guid sessionId, string inputFile, StreamType importType, double startTime, int jobPriority, bool isDelayed, bool allowFastPath, UnisonAccessPoint? unisonAccessPoint, int? userAgentId, Guid? streamPublicId);

        /// <summary>
        /// The plain submit form takes no user id, no delay flag and no upload id, but adds a
        /// hasManifest flag.
        /// </summary>
        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        ImportOperation SubmitJob(Guid sessionId, string inputFile, StreamType importType, double startTime, int jobPriority, bool allowFastPath, bool hasManifest);

        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        ImportOperation SubmitJobWithAffiliation(int affiliationId, Guid sessionId, string inputFile, StreamType importType, double startTime, int jobPriority, bool allowFastPath, bool hasManifest);

        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        void JobUploaded(int jobId);

        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        void JobUploadedWithAffiliation(int affiliationId, int jobId);

        /// <summary>
        /// The get and cancel forms take only the job id, and return an ImportOperation as the
        /// submit forms do.
        /// </summary>
        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        ImportOperation GetJob(int jobId);

        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        ImportOperation GetJobWithAffiliation(int affiliationId, int jobId);

        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        ImportOperation CancelJob(int jobId);

        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        ImportOperation CancelJobWithAffiliation(int affiliationId, int jobId);

        #endregion

        #region "Obsolete" End of API contract (this should really be an interface change)
        /// <summary>
        /// Same parameters as SubmitJobFromUploadWithAffiliation without the leading affiliation
        /// id.
        /// </summary>
        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        ImportOperation SubmitJobFromUpload(Guid userId, Guid sessionId, string inputFile, StreamType importType, double startTime, int jobPriority, Guid uploadPublicId, bool isDelayed, bool allowFastPath, UnisonAccessPoint? unisonAccessPoint, int? userAgentId);

        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        ImportOperation SubmitJobForSession(Guid userId, Guid sessionId, string inputFile, StreamType importType, double startTime, int jobPriority, bool isDelayed, bool allowFastPath, UnisonAccessPoint? unisonAccessPoint, int? userAgentId, Guid? streamPublicId);

        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        void JobUploadedEx(Guid userId, int jobId);

        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        void JobUploadedExWithAffiliation(int affiliationId, Guid userId, int jobId);

        /// <summary>
        /// Takes the user id, unlike JobUploaded, plus a priority and a nullable scheduled start
        /// time.
        /// </summary>
        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        void JobUploadedDelay(Guid userId, int jobId, int priority, DateTime? scheduledStartTime);

        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        ImportOperation GetJobEx(Guid userId, int jobId);

        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        ImportOperation GetJobExWithAffiliation(int affiliationId, Guid userId, int jobId);

        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        ImportOperation CancelJobEx(Guid userId, int jobId);

        [OperationContract]
        [Obsolete("Method is fully deprecated and should not be used anymore", true)]
        ImportOperation CancelJobExWithAffiliation(int affiliationId, Guid userId, int jobId);
        #endregion

    }
}
