using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Used to map existing EventTargets over to their new copies
    /// </summary>
    [DataContract(IsReference = true)]
    public class EventTargetData
    {
        /// <summary>
        /// Gets or sets the EventTargetType of the EventTargets
        /// </summary>
        [DataMember]
        public int EventTargetTypeID { get; set; }
        /// <summary>
        /// Gets or sets the Public ID of the Old EventTarget
        /// </summary>
        [DataMember]
        public Guid OldPublicID { get; set; }
        /// <summary>
        /// Gets or sets the Media File ID of the file where the data for the Old EventTarget is stored, if one exists
        /// </summary>
        [DataMember]
        public Guid? OldFileID { get; set; }
        /// <summary>
        /// Gets or sets the ContentStore Key of the file in the CS where the data for the Old EventTarget is stored, if one exists
        /// </summary>
        [DataMember]
        public string OldContentStoreKey { get; set; }
        /// <summary>
        /// Gets or sets the Public ID of the New EventTarget
        /// </summary>
        [DataMember]
        public Guid NewPublicID { get; set; }
        /// <summary>
        /// Gets or sets the Media File ID of the file where the data for the New EventTarget is stored, if one exists
        /// </summary>
        [DataMember]
        public Guid? NewFileID { get; set; }
        /// <summary>
        /// Gets or sets the ContentStore Key of the file in the CS where the data for the New EventTarget is stored, if one exists
        /// </summary>
        [DataMember]
        public string NewContentStoreKey { get; set; }

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="EventTargetData"/> class.
        /// </summary>
        public EventTargetData() { }
        #endregion
    }
}
