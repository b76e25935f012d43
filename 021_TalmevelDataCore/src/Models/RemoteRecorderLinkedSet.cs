/*
 * Holds a linked set of remote recorders as a data contract: an affiliation id, a public Guid and
 * a creation date. Each is serialized through a private DataMember field and exposed by a
 * pass-through property, alongside an empty nested extended-properties object. CreationDate
 * relabels values of Kind Unspecified as Utc when set and when read, so a value deserialized
 * straight into the field is normalized on its first read.
 */
namespace Talmevel.Data.Core.Models
{
    using Talmevel.Shared;
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    [DataContract]
    public class RemoteRecorderLinkedSet
    {
        #region Members

        /// <summary>
        /// Initialized inline for instances made with new; a deserialized instance takes this field
        /// from the data instead.
        /// </summary>
        [DataMember]
        private RemoteRecorderLinkedSetExtendedProperties extendedProperties = new RemoteRecorderLinkedSetExtendedProperties();

        #endregion

        #region Extended Properties

        public RemoteRecorderLinkedSetExtendedProperties ExtendedProperties
        {
            [DebuggerStepThrough()]
            get { return this.extendedProperties; }
            [DebuggerStepThrough()]
            set { this.extendedProperties = value; }
        }

        #endregion

        #region Standard Properties
        [DataMember]
        private int _AffiliationId;
        
        public int AffiliationId
        {
            [DebuggerStepThrough()]
            get { return _AffiliationId; }
            [DebuggerStepThrough()]
            set { _AffiliationId = value; }
        }

        [DataMember]
        private Guid _PublicId;
        
        public Guid PublicId
        {
            [DebuggerStepThrough()]
            get { return _PublicId; }
            [DebuggerStepThrough()]
            set { _PublicId = value; }
        }

        [DataMember]
        private DateTime _CreationDate;
        
        /// <summary>
        /// The getter writes the field back, so reading it can change stored state. A default value
        /// reads as DateTime.MinValue with Kind Utc, and Local values are returned unconverted.
        /// </summary>
        public DateTime CreationDate
        {
            [DebuggerStepThrough()]
            get
            {
                if (_CreationDate.Kind == DateTimeKind.Unspecified)
                {
                    _CreationDate = DateTime.SpecifyKind(_CreationDate, DateTimeKind.Utc);
                }
                return _CreationDate;
            }
            [DebuggerStepThrough()]
            set
            {
                _CreationDate = value;
                if (_CreationDate.Kind == DateTimeKind.Unspecified)
                {
                    _CreationDate = DateTime.SpecifyKind(_CreationDate, DateTimeKind.Utc);
                }
            }
        }
        #endregion

        [DataContract]
        [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses",
            Justification = "Instantiated by fuse_core at runtime.")]
        public class RemoteRecorderLinkedSetExtendedProperties
        {
            // No additional extended properties.
        }
    }
}
