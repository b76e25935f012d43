namespace Talmevel.UCSWatchFolder
{
    using Talmevel.Shared;
    using System;
    using System.IO;
    using System.Runtime.Serialization;

    /// <summary>
    /// Describes the upload state of a single directory
    /// </summary>
    [DataContract]
    public class UCSUploadState
    {
        /// <summary>
        /// Factory method for a new UploadState
        /// </summary>
        /// <param name="talmevelSiteFQDN">Targeted site</param>
        /// <param name="talmevelFolderId">Targeted folder</param>
        /// <returns>An UploadState with appropriate default values for new directories</returns>
        public static UCSUploadState GenerateUploadStateForNewDirectory(string talmevelSiteFQDN, Guid talmevelFolderId)
        {
            // A new directory starts as NotReady with no attempts. The worker never uploads
            // NotReady directories, so Status must become NotStarted before any upload.
            // LastAttemptTimeUtc starts at creation time rather than at an attempt.
            var newState = new UCSUploadState
            {
                Status = UCSUploadStatus.NotReady,
                AttemptCount = 0,
                LastAttemptTimeUtc = DateTime.UtcNow,
                TalmevelSiteFQDN = talmevelSiteFQDN,
                FolderId = talmevelFolderId
            };
            return newState;
        }


        /// <summary>
        /// Status of the directory upload
        /// </summary>
        [DataMember]
        public UCSUploadStatus Status { get; set; }

        /// <summary>
        /// Number of attempts made to upload this directory (for attempt limiting)
        /// </summary>
        [DataMember]
        public int AttemptCount{ get; set; }

        /// <summary>
        /// Time of last upload attempt (for rate limiting upload attempts)
        /// </summary>
        [DataMember]
        public DateTime LastAttemptTimeUtc { get; set; }

        /// <summary>
        /// FQDN of the server to which we'll be uploading
        /// </summary>
        [DataMember]
        public string TalmevelSiteFQDN { get; set; }

        /// <summary>
        /// Folder to upload to within the target server
        /// </summary>
        [DataMember]
        public Guid FolderId { get; set; }


        /// <summary>
        /// Saves this object to disk for recovery purposes
        /// </summary>
        /// <param name="filePath">Where to write the file?</param>
        public void SerializeSelf(string filePath)
        {
            TalmevelSerializer.Serialize(this, filePath, false);
        }

        /// <summary>
        /// Attempts to deserialize the special file that would identify this directory as a UCS upload directory
        /// </summary>
        /// <param name="path">Path to the state file</param>
        /// <param name="result">The deserialized state if it exists</param>
        /// <returns>True if a state was read</returns>
        public static bool TryDeserialize(string path, out UCSUploadState result)
        {
            // Starts as null so that every false return leaves result null.
            result = null;
            // A missing file returns false, and so does a null from the deserializer. The caller
            // then treats the directory as new and writes a fresh state.
            if (File.Exists(path))
            {
               result = TalmevelSerializer.DeserializeFile<UCSUploadState>(path, false);
            }
            return result != null;
        }
    }
}
