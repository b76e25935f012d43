/*
 * Data contract for one change-log record. It says which object changed (its id, its type and an
 * optional parent id), when the change happened, what kind of change it was and which column it
 * touched. Serialization reads and writes the private fields marked DataMember, so the wire names
 * are the field names. The public properties simply pass values through, except ChangeTime, which
 * labels unspecified times as UTC.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents a single row in the ChangeLog table
    /// </summary>
    [DataContract]
    public class ChangeLog
    {
        #region Member variables

        /// <summary>
        /// Wire names come from these field names, so renaming a field changes the serialized form,
        /// while renaming a property does not.
        /// </summary>
        [DataMember]
        private Guid _objectId;
        [DataMember]
        private SearchableObjectType _objectType;
        [DataMember]
        private DateTime _changeTime;
        [DataMember]
        private ChangeType _ChangeType;
        [DataMember]
        private String _ColumnName;
        [DataMember]
        private long _Id;
        [DataMember]
        private Nullable<Guid> _ParentId;

        #endregion

        #region Member propeties

        public Guid ObjectId
        {
            get { return _objectId; }
            set
            {
                _objectId = value;
            }
        }

        public SearchableObjectType ObjectType
        {
            get { return _objectType; }
            set
            {
                _objectType = value;
            }
        }

        /// <summary>
        /// Both accessors relabel an Unspecified time as UTC without shifting it: 10:00 Unspecified
        /// becomes 10:00 Utc with the same ticks. Local and Utc values pass through unchanged.
        /// </summary>
        public DateTime ChangeTime
        {
            get
            {
                // The getter repeats the check and writes the result back because deserialization
                // fills _changeTime directly and bypasses the setter.
                if (_changeTime.Kind == DateTimeKind.Unspecified)
                {
                    _changeTime = DateTime.SpecifyKind(_changeTime, DateTimeKind.Utc);
                }
                return _changeTime;
            }
            set
            {
                _changeTime = value;
                if (_changeTime.Kind == DateTimeKind.Unspecified)
                {
                    _changeTime = DateTime.SpecifyKind(_changeTime, DateTimeKind.Utc);
                }
            }
        }

        public ChangeType ChangeType
        {
            get { return _ChangeType; }
            set
            {
                _ChangeType = value;
            }
        }

        public String ColumnName
        {
            get { return _ColumnName; }
            set
            {
                _ColumnName = value;
            }
        }

        public long Id
        {
            get { return _Id; }
            set
            {
                _Id = value;
            }
        }
        public Nullable<Guid> ParentId
        {
            get { return _ParentId; }
            set
            {
                _ParentId = value;
            }
        }
        #endregion

        #region ExtendedProperties

        /// <summary>
        /// DataContractSerializer runs no field initializers when it deserializes, so this empty
        /// instance is only a default for objects built with new. After deserialization the value
        /// comes from the payload, and the setter stores whatever it is given, including null.
        /// </summary>
        [DataMember]
        private ChangeLogExtendedProperties extendedProperties = new ChangeLogExtendedProperties();
        public ChangeLogExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        [DataContract]
        public class ChangeLogExtendedProperties
        {

            public ChangeLogExtendedProperties()
            {
            }
        }

        #endregion
    }
}
