/*
 * Holds one ProgramManager activity log record for data contract serialization. The private fields
 * carry [DataMember] and so define the serialized form, while the public properties only read and
 * write them. User details travel in a nested extended-properties object.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Describes a ProgramManager log event
    /// </summary>
    [DataContract]
    public class ActivityLog
    {
        /// <summary>
        /// Serialized names come from these field names, not from the properties, so renaming a
        /// field changes the contract even when its property keeps its name; for example, Id is
        /// stored as _ActivityId.
        /// </summary>
        [DataMember]
        private Guid _ActivityId;
        [DataMember]
        private LoggableObjectType _SourceType;
        [DataMember]
        private ActivityAction _Action;
        [DataMember]
        private string _Machine;
        [DataMember]
        private string _Argument;
        [DataMember]
        private double _LastUpdatedTime;

        /// <summary>
        /// The initializer gives new instances a non-null object, but DataContractSerializer runs
        /// neither field initializers nor constructors. After reading, this field holds whatever
        /// the data supplied, and the setter also accepts null.
        /// </summary>
        [DataMember]
        private ActivityLogExtendedProperties extendedProperties = new ActivityLogExtendedProperties();
        /// <summary>
        /// Contains commonly used auxiliary properities that contribute to the ProgramManager log event
        /// </summary>
        public ActivityLogExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public Guid Id
        {
            get { return _ActivityId; }
            set { _ActivityId = value; }
        }

        public LoggableObjectType ObjectType
        {
            get { return _SourceType; }
            set { _SourceType = value; }
        }

        public ActivityAction Action
        {
            get { return _Action; }
            set { _Action = value; }
        }

        public string Machine
        {
            get { return _Machine; }
            set { _Machine = value; }
        }

        public string Argument
        {
            get { return _Argument; }
            set { _Argument = value; }
        }

        public double LastUpdatedTime
        {
            get { return _LastUpdatedTime; }
            set { _LastUpdatedTime = value; }
        }

        /// <summary>
        /// Provides an object contaiing additional commonly used auxiliary properties
        /// that contribute to a ProgramManager log event
        /// </summary>
        [DataContract]
        public class ActivityLogExtendedProperties
        {
            public Guid? UserId { get; set; }
            public string UserKey { get; set; }

            public ActivityLogExtendedProperties() { }
        }
    }
}
