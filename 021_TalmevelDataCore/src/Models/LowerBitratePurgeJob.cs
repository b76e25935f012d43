using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// This class represents a LowerBitratePurgeJob.
    /// </summary>
    [DataContract]
    public class LowerBitratePurgeJob
    {
        /// <summary>
        /// Extended properties
        /// </summary>
        [DataMember]
        private LowerBitratePurgeJobExtendedProperties extendedProperties = new LowerBitratePurgeJobExtendedProperties();

        /// <summary>
        /// Backing data member for the jobPublicId property.
        /// </summary>
        [DataMember]
        private Guid _jobPublicId;

        /// <summary>
        /// Backing data member for the sessionId property.
        /// </summary>
        [DataMember]
        private Int32 _sessionId;

        /// <summary>
        /// Backing data member for the status property.
        /// </summary>
        [DataMember]
        private Talmevel.Data.TaskState _status;

        /// <summary>
        /// Backing data member for the attemptCount property.
        /// </summary>
        [DataMember]
        private Int32 _attemptCount;

        /// <summary>
        /// Holds additional properties that may be necessary to generate a job.
        /// </summary>
        [DataContract]
        public class LowerBitratePurgeJobExtendedProperties
        {
        }

        /// <summary>
        /// Get accessor for the ExtendedProperties property.
        /// </summary>
        public LowerBitratePurgeJobExtendedProperties ExtendedProperties
        {
            // May be null after DataContractSerializer deserialization, because field initializers
            // are skipped.
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// Get set accessor for the jobPublicId property. 
        /// </summary>
        public Guid jobPublicId
        {
            // These lowercase public names are the property names callers bind to; renaming them
            // changes every caller.
            get { return _jobPublicId; }
            set { _jobPublicId = value; }
        }

        /// <summary>
        /// Get set accessor for the sessionId property
        /// </summary>
        public Int32 sessionId
        {
            get { return _sessionId; }
            set { _sessionId = value; }
        }

        /// <summary>
        /// Get set accessor for the status property
        /// </summary>
        public Talmevel.Data.TaskState status
        {
            // An unset TaskState reads as its zero member.
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// Get set accessor for the attemptCount property
        /// </summary>
        public Int32 attemptCount
        {
            // Stored as supplied; nothing here increments, caps or rejects a negative count.
            get { return _attemptCount; }
            set { _attemptCount = value; }
        }
    }
}
