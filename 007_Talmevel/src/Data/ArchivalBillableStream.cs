namespace Talmevel.Data
{
    // Changes to this file must be backwards compatible in loading/deserializing.

    using System;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    using Talmevel.Data.Core.Models;
    using Talmevel.Shared;


    /// <summary>
    /// A class that represents an archive entry for a stream on a session.
    /// </summary>
    [DataContract]
    public class ArchivalBillableStream
    {
        /// <summary>
        /// Gets or sets the public ID of the target stream.
        /// </summary>
        [DataMember]
        public Guid StreamPublicId { get; set; }

        /// <summary>
        /// Gets or sets the public ID of the target session.
        /// </summary>
        [DataMember]
        public Guid SessionPublicId { get; set; }

        /// <summary>
        /// Gets or sets the billable time of the target stream.
        /// </summary>
        [DataMember]
        public DateTime BillableTime { get; set; }

        /// <summary>
        /// Gets or sets the last updated time of the target stream.
        /// </summary>
        [DataMember]
        public DateTime LastUpdatedTime { get; set; }

        /// <summary>
        /// Gets or sets the stream start time of the target stream.
        /// </summary>
        [DataMember]
        public double StreamStartTime { get; set; }

        /// <summary>
        /// Gets or sets the stream end time of the target stream.
        /// </summary>
        [DataMember]
        public double StreamEndTime { get; set; }
    }
}
