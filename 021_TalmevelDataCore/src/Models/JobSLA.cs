using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Configurable time in which a job type should be usually completed.  If 0 or null it is treated as no SLA.
    /// </summary>
    [DataContract]
    public class JobSLA
    {
        /// <summary>
        /// Fields are the serialized members; the properties below only wrap them.
        /// </summary>
        [DataMember]
        private Guid _PublicId;

        [DataMember]
        private Guid _JobTypeId;

        /// <summary>
        /// Per the class summary, null or zero means there is no queue limit.
        /// </summary>
        [DataMember]
        private Nullable<int> _MaxQueuedSeconds;

        /// <summary>
        /// Per the class summary, null or zero means there is no completion limit.
        /// </summary>
        [DataMember]
        private Nullable<int> _MaxDeadlineSeconds;

        /// <summary>
        /// Place for storing properties not exposed in the schema.
        /// </summary>  
        [DataContract]
        public class JobSLAExtendedProperties
        {
            [DataMember]
            public Guid AffiliationId { get; set; }
        }

        /// <summary>
        /// Not re-run on deserialization, so this is only non-null if it was serialized.
        /// </summary>
        [DataMember]
        private JobSLAExtendedProperties extendedProperties = new JobSLAExtendedProperties();
        
        public JobSLAExtendedProperties ExtendedProperties
        {
            get
            {
                return this.extendedProperties;
            }
            set
            {
                this.extendedProperties = value;
            }
        }

        public Guid PublicId { get { return _PublicId; } set { _PublicId = value; } }
        public Guid JobTypeId { get { return _JobTypeId; } set { _JobTypeId = value; } }
        public Nullable<int> MaxQueuedSeconds { get { return _MaxQueuedSeconds; } set { _MaxQueuedSeconds = value; } }
        public Nullable<int> MaxDeadlineSeconds { get { return _MaxDeadlineSeconds; } set { _MaxDeadlineSeconds = value; } }
    }
}
