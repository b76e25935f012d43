namespace Talmevel.Data.Public.Models.UploadAPI
{
    using System.Linq;

    /// <summary>
    /// The type of a file that may be uploaded via the Upload API. 
    /// Note that this is not the type of a session file resource 
    /// (which contains more enum values).
    /// </summary>
    public enum SessionFileUploadType : short
    {
        /// <summary>
        /// Unknown or invalid type of file.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// File is the audio of the session.
        /// </summary>
        Audio = 1,

        /// <summary>
        /// Audio track contains the primary audio from a client with multiple audio tracks.
        /// </summary>
        PrimaryAudio = 2,

        /// <summary>
        /// Video track contains the primary video from a client with multiple video tracks.
        /// </summary>
        PrimaryVideo = 3,

        /// <summary>
        /// Video track contains the secondary video from a client with multiple video tracks.
        /// </summary>
        SecondaryVideo = 4,

        /// <summary>
        /// Video track contains the screen capture/screencast video from a client with multiple video tracks.
        /// </summary>
        ScreenVideo = 5,

        /// <summary>
        /// File is a slide image thumbnail from a session with slides.
        /// </summary>
        SlideImage = 6,

        /// <summary>
        /// File is a slide image thumbnail from a session with slides.
        /// </summary>
        SlideThumbnail = 7,

        /// <summary>
        /// File is a powerpoint upload from a session with slides.
        /// </summary>
        PowerPoint = 8,

        /// <summary> File is a histogram of audio channels.</summary>
        Histogram = 9,

        /// <summary> File is an encrypted session log (internal use only).</summary>
        Log = 10
    }

    /// <summary>
    /// Error codes returned by the Upload API.
    /// </summary>
    /// <remarks>
    /// NOTE: NEVER CHANGE THE INTEGER VALUE ASSOCIATED WITH EACH ERROR CODE!
    /// We hit an issue in upload service where they serialized these as strings, and then
    /// we had to change one of our error codes, and they had difficulty handling that,
    /// since almost every Talmevel service needs some level of upload support.  So be aware
    /// that in a best case scenario, older clients will only respond correctly with known 
    /// error codes, and that in a worse case scenario that changing the numeric values 
    /// for error codes may break various Talmevel clients.
    /// </remarks>
    public enum UploadAPIErrorCode
    {
        /// <summary>
        /// No error occurred.
        /// </summary>
        None = 0,

        /// <summary>
        /// Invalid value was passed in.
        /// </summary>
        InvalidParameter = 1,

        /// <summary>
        /// Session did not exist or was in an improper state.
        /// </summary>
        SessionNotFound = 2,

        /// <summary>
        /// Unauthorized for access.
        /// </summary>
        UnauthorizedToUpload = 3,

        /// <summary>
        /// HTTP request was not successful.
        /// </summary>
        HTTPNotSuccessful = 4,

        /// <summary>
        /// Upload file was not found.
        /// </summary>
        UploadNotFound = 5,

        /// <summary>
        /// Unexpected error occurred on server.
        /// </summary>
        UnexpectedServerError = 6,

        /// <summary>
        /// The frontend in front of the API answered with an HTTP error (the message names the status).
        /// </summary>
        FrontendHttpError = 7,

        /// <summary>
        /// The frontend refused the request for now (too many requests).
        /// </summary>
        FrontendThrottleError = 8,
    }
}
