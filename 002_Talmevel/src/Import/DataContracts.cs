using System.Runtime.Serialization;

namespace Talmevel.Import
{
    /// <summary>
    /// The result of an operation
    /// </summary>
    [DataContract]
    public enum OperationResult
    {
        /// <summary>
        /// Operation succeeded
        /// </summary>
        [EnumMember]
        Success,

        /// <summary>
        /// The system is not licensed to use Talmevel
        /// </summary>
        [EnumMember]
        NotLicensed,

        /// <summary>
        /// Job not found. This means that the ID is incorrect
        /// </summary>
        [EnumMember]
        JobNotFound,

        /// <summary>
        /// Caller does not have access to job
        /// </summary>
        [EnumMember]
        AccessDenied,

        /// <summary>
        /// Something bad happend at the server, contact Talmevel support
        /// </summary>
        [EnumMember]
        InternalFailure,
    }

    /// <summary>
    /// The state of an import job
    /// </summary>
    [DataContract]
    public enum JobState
    {
        /// <summary>
        /// Not in use, ignore
        /// </summary>
        [EnumMember]
        None,
            
        /// <summary>
        /// The file that was part of the request was not found
        /// </summary>
        [EnumMember]
        FileNotFound,
        
        /// <summary>
        /// The file was not uploaded before the timeout
        /// </summary>
        [EnumMember]
        TimedOut,
        
        /// <summary>
        /// The file was not successfully converted to a video
        /// </summary>
        [EnumMember]
        ConversionFailure,
                
        /// <summary>
        /// The file has been uploaded successfully and the server is now waiting to create the video out of the file
        /// </summary>
        [EnumMember]
        WaitingForProcessing,
        /// <summary>
        /// The server is currently processing the file to create the video
        /// </summary>
        [EnumMember]
        Processing,
        /// <summary>
        /// Videos have been successfully created and the server is done processing the input file
        /// </summary>
        [EnumMember]
        Complete,
    }
}
