using System.Runtime.Serialization;
using Talmevel.Shared;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.Network
{
    /// <summary>
    /// Describes whether or not a file has been uploaded to the server
    /// </summary>
    [DataContract]
    public enum UploadState
    {
        /// <summary>
        /// File is currently not uploaded
        /// </summary>
        [EnumMember]
        NotUploaded = 0,
        /// <summary>
        /// File has completed uploading
        /// </summary>
        [EnumMember]
        Uploaded = 2,
        /// <summary>
        /// File is uploading
        /// </summary>
        [EnumMember]
        Uploading = 1
    }
}
