/*
 * Data-contract row linking a session ID to a job ID, the GUID of a job service and a job status
 * stored as a plain int.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// A view showing jobs for a session
    /// </summary>
    [DataContract]
    public class View_Session_Jobs
    {
        [DataMember]
        private int _SessionId;
        
        [DataMember]
        private int _JobId;
        
        [DataMember]
        private Guid _JobServiceId;
        
        /// <summary>
        /// Status is kept as a raw int, not an enum, so no range check applies and any integer is
        /// accepted and serialized.
        /// </summary>
        [DataMember]
        private int _JobStatus;

        /// <summary>
        /// Place for storing properties not exposed in the schema.
        /// </summary>  
        [DataContract]
        public class View_Session_JobsExtendedProperties
        {
        }

        [DataMember]
        private View_Session_JobsExtendedProperties extendedProperties = new View_Session_JobsExtendedProperties();
        
        public View_Session_JobsExtendedProperties ExtendedProperties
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

        /// <summary>
        /// These properties are direct pass-throughs to the DataMember fields, with no validation
        /// or conversion.
        /// </summary>
        public int SessionId { get { return _SessionId; } set { _SessionId = value; } }
        public int JobId { get { return _JobId; } set { _JobId = value; } }
        public Guid JobServiceId { get { return _JobServiceId; } set { _JobServiceId = value; } }
        public int JobStatus { get { return _JobStatus; } set { _JobStatus = value; } }
    }
}
