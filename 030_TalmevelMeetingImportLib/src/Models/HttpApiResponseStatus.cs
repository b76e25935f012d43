namespace Talmevel.MeetingImport.Lib.Models
{
    /// <summary>
    /// HTTP API response statuses.
    /// The number starts at 0, so the 0th index is for success, and the rest are error codes.
    /// </summary>
    public enum HttpApiResponseStatus
    {
        /// <summary>
        /// Success must stay 0; every other value is a failure, and default(HttpApiResponseStatus)
        /// reads as Success.
        /// </summary>
        Success,
        NotFound,
        Unauthorized,
        UnknownError,
        TooManyRequests,
        /// <summary>
        /// Meeting had a cloud recording.  20210212 - This is being replaced by ApiNotSupported.
        /// </summary>
        OnPremZoomRecording,
        WebexXmlApiFailure,
        NoRecordingsFound,
        ParametersMismatch,
        NoMediaFilesFound,
        Forbidden,
        ApiNotSupported,
        NoPermissionToApi,
        /// <summary>
        /// Unrecoverable failure. DON'T update the processed recording timestamp.
        /// </summary>
        Gone,
        /// <summary>
        /// New values go at the end so that existing ordinals keep their meaning.
        /// </summary>
        BadRequest
    }
}
