using System;
using System.Runtime.Serialization;
using Talmevel.Data;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Metadata for the convert to on demand backend task.
    /// </summary>
    [Serializable]
    public class ConvertToOnDemandCoreMetadata : BackendTaskMetadata
    {
        /// <summary>
        /// Gets or sets the public ID of the session to convert.
        /// </summary>
        [DataMember]
        public Guid SessionPublicId { get; set; }
        /// <summary>
        /// Gets or sets the public ID of the delivery to convert.
        /// </summary>
        [DataMember]
        public Guid DeliveryPublicId { get; set; }
        /// <summary>
        /// Gets or sets the public ID of the stream to convert.
        /// </summary>
        [DataMember]
        public Guid StreamPublicId { get; set; }
        /// <summary>
        /// Gets or sets the optional tag for the test.
        /// </summary>
        [DataMember]
        public string Tag { get; set; }
        /// <summary>
        /// Gets or sets the type of the stream against which to retain available backups.
        /// </summary>
        [DataMember]
        public StreamType StreamType { get; set; }
        /// <summary>
        ///  Gets or sets the optional to disable mux delay flag.
        /// </summary>
        [DataMember]
        public bool? DisableMuxDelay { get; set; }
        /// <summary>
        /// Gets or sets the flag indicating whether or not to attempt caption import.
        /// </summary>
        [DataMember]
        public bool ImportCaptions { get; set; }
        /// <summary>
        /// Gets or sets the content store arguments.
        /// </summary>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword ContentStoreArguments { get; set; }
        /// <summary>
        /// Gets or sets the FFMPEG config to use
        /// </summary>
        [DataMember]
        public Talmevel.Common.Media.FfmpegConfig FfmpegConfig { get; set; }

        /// <summary>
        /// FfmpegConfig is not a constructor parameter, so it stays null unless the caller sets it
        /// after construction.
        /// </summary>
        public ConvertToOnDemandCoreMetadata(Guid sessionPublicId, Guid deliveryPublicId, Guid streamPublicId, string tag, StreamType streamType, bool? disableMuxDelay, bool importCaptions, ContentStoreArgumentsWithoutPassword contentStoreArguments)
        {
            SessionPublicId = sessionPublicId;
            DeliveryPublicId = deliveryPublicId;
            StreamPublicId = streamPublicId;
            // Tag may be null, since it is documented as optional and is stored without a check.
            Tag = tag;
            StreamType = streamType;
            // Null in DisableMuxDelay is kept separate from false, so the task can tell an unset
            // value from an explicit one.
            DisableMuxDelay = disableMuxDelay;
            ImportCaptions = importCaptions;
            // The content store arguments type carries no password; the task has to get
            // credentials some other way.
            ContentStoreArguments = contentStoreArguments;
        }
    }
}
