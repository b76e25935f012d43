using System;
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// The convert to On Demand task
    /// </summary>
    [DataContract]
    public class ConvertToOnDemandServiceTask : ServiceTask
    {
        /// <summary>
        /// PublicID of the session to convert to an on-demand.
        /// </summary>
        [DataMember]
        public Guid SessionPublicID { get; set; }

        /// <summary>
        /// PublicID of the delivery; Delivery.publicId in database.
        /// </summary>
        [DataMember]
        public Guid DeliveryPublicID { get; set; }

        /// <summary>
        /// PublicID of the stream to convert into files with on-demand prefix.
        /// </summary>
        [DataMember]
        public Guid StreamPublicID { get; set; }

        /// <summary>
        /// Tag to annotate the tasks for this session with.
        /// </summary>
        [DataMember]
        public string Tag { get; set; }

        /// <summary>
        /// Stream Type of the platform stream to convert into files with on-demand prefix.
        /// </summary>
        [DataMember]
        public StreamType StreamType { get; set; }
        
        /// <summary>
        /// True if the converted delivery should not have the capped default MuxDelay 
        /// </summary>
        [DataMember]
        public bool DisableMuxDelay { get; set; }

        /// <summary>
        /// True if RefreshCaptions should be called on the converted delivery
        /// </summary>
        [DataMember]
        public bool ImportCaptions { get; set; }
    }
    
}
