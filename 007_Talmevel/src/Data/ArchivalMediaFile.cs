namespace Talmevel.Data
{
    // Changes to this file must be backwards compatible in loading/deserializing.

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;


    /// <summary>
    /// A class that represents an archive entry for a MediaFile.
    /// </summary>
    [DataContract]
    public class ArchivalMediaFile
    {
        /// <summary>
        /// The local Id for this media file.
        /// </summary>
        [DataMember]
        public int ID;

        /// <summary>
        /// The public Id for this media file.
        /// </summary>
        [DataMember]
        public Guid PublicID;

        /// <summary>
        /// The Id of the stream this media file is on.
        /// </summary>
        [DataMember]
        public int StreamID;

        /// <summary>
        /// The ContainerType of this media file.
        /// </summary>
        [DataMember]
        public ContainerType ContainerType;

        /// <summary>
        /// Gets or sets the DetectionResult of this media file.
        /// </summary>
        [DataMember]
        public DetectionResult DetectionResult;

        /// <summary>
        /// Gets or sets the storage location of this media file.
        /// </summary>
        [DataMember]
        public string Location;

        /// <summary>
        /// Gets or sets a flag indicating whether this media file cannot be used in HLS streaming.
        /// </summary>
        [DataMember]
        public bool? HLSIncompatible;

        /// <summary>
        /// Gets or sets the list of the Media File Content items of this media file.
        /// </summary>
        [DataMember]
        public List<ArchivalMediaFileContent> MediaFileContents { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchivalMediaFile"/> class.
        /// </summary>
        /// <param name="id">The local Id of this media file.</param>
        /// <param name="publicId">The public Id of this media file.</param>
        /// <param name="streamId">The Id of the stream this media file is on.</param>
        /// <param name="containerType">The ContainerType of this media file.</param>
        /// <param name="detectionResult">The DetectionResult of this media file.</param>
        /// <param name="location">The storage location of this media file.</param>
        /// <param name="hlsIncompatible">A flag indicating whether this media file cannot be used in HLS streaming.</param>
        /// <param name="mediaFileContents">The list of the Media File Content items of this media file.</param>
        public ArchivalMediaFile(
            int id,
            Guid publicId,
            int streamId,
            ContainerType containerType,
            DetectionResult detectionResult,
            string location,
            bool? hlsIncompatible,
            List<ArchivalMediaFileContent> mediaFileContents)
        {
            // Loading an archive bypasses this constructor, so nothing here runs or validates on
            // load.
            this.ID = id;
            this.PublicID = publicId;
            // StreamID is not checked against the ArchivalStream that holds this file.
            this.StreamID = streamId;
            this.ContainerType = containerType;
            this.DetectionResult = detectionResult;
            // Location is stored verbatim. No path or URI normalization happens here.
            this.Location = location;
            // The list is kept by reference. Null is kept as null, and it may be empty.
            this.MediaFileContents = mediaFileContents;
            // HLSIncompatible is nullable, and null means unknown rather than compatible.
            this.HLSIncompatible = hlsIncompatible;
        }
    }
}
