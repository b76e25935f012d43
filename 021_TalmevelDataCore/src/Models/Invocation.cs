/*
 * Holds one invocation record as a plain data contract. Each private field carries [DataMember],
 * so a data contract serializer reads and writes the fields directly, while code uses the public
 * properties. Most properties only pass values through. TimeStamp is the exception: both its
 * getter and its setter relabel an Unspecified DateTime as Utc, so a value that arrives by either
 * path comes out as Utc. The nested ExtendedProperties type is serialized alongside the fields but
 * has no members.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class Invocation
    {
        /// <summary>
        /// The serialized members are these fields, not the properties, so deserialization fills
        /// them directly and never runs setter logic. With no Name given, the field name is the
        /// contract name, so renaming a field changes the serialized form.
        /// </summary>
        [DataMember]
        private System.Guid _ID;
        [DataMember]
        private System.Guid _UserGUID;
        [DataMember]
        private System.DateTime _TimeStamp;
        [DataMember]
        private double _SecondsListened;
        [DataMember]
        private int _AffiliationID;
        [DataMember]
        private Talmevel.Shared.InvocationType _InvocationType;
        [DataMember]
        private Nullable<double> _DeliveryDuration;
        [DataMember]
        private bool _IsPublic;
        [DataMember]
        private bool _IsImported;
        [DataMember]
        private System.Nullable<bool> _IsViewerAnonymous;
        [DataMember]
        private System.Nullable<Guid> _InviteToken;
        [DataMember]
        private InvocationExtendedProperties extendedProperties = new InvocationExtendedProperties();
        /// <summary>
        /// The setter accepts any reference, null included, and nothing here replaces a null with a
        /// new instance.
        /// </summary>
        public InvocationExtendedProperties ExtendedProperties
        {
            get
            { return extendedProperties; }
            set
            { extendedProperties = value; }
        }

        public Guid ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
            }
        }

        public Guid UserGUID
        {
            get
            {
                return _UserGUID;
            }
            set
            {
                _UserGUID = value;
            }
        }

        /// <summary>
        /// Only Kind is normalized. SpecifyKind relabels the clock value without shifting it, and a
        /// Local value passes through untouched. A new Invocation reads back DateTime.MinValue
        /// marked Utc, because the default field value is Unspecified.
        /// </summary>
        public DateTime TimeStamp
        {
            get
            {
                // The check is needed in the getter because a deserialized field never passed
                // through the setter. The relabeled value is written back, so later reads skip
                // SpecifyKind.
                if (_TimeStamp.Kind == DateTimeKind.Unspecified)
                {
                    // DateTime.Kind is not currently serialized.
                    _TimeStamp = DateTime.SpecifyKind(_TimeStamp, DateTimeKind.Utc);
                }
                return _TimeStamp;
            }
            set
            {
                _TimeStamp = value;
                if (_TimeStamp.Kind == DateTimeKind.Unspecified)
                {
                    _TimeStamp = DateTime.SpecifyKind(_TimeStamp, DateTimeKind.Utc);
                }
            }
        }

        public double SecondsListened
        {
            get
            {
                return _SecondsListened;
            }
            set
            {
                _SecondsListened = value;
            }
        }

        public int AffiliationID
        {
            get
            {
                return _AffiliationID;
            }
            set
            {
                _AffiliationID = value;
            }
        }

        public Talmevel.Shared.InvocationType InvocationType
        {
            get
            {
                return _InvocationType;
            }
            set
            {
                _InvocationType = value;
            }
        }

        /// <summary>
        /// Null here is a separate state from a duration of 0.
        /// </summary>
        public System.Nullable<double> DeliveryDuration
        {
            get
            {
                return _DeliveryDuration;
            }
            set
            {
                _DeliveryDuration = value;
            }
        }

        /// <summary>
        /// This type has no data members, so it serializes as an empty element and carries no data.
        /// </summary>
        [DataContract]
        public class InvocationExtendedProperties
        {
            public InvocationExtendedProperties()
            {
            }
        }

        public bool IsPublic
        {
            get
            {
                return _IsPublic;
            }
            set
            {
                _IsPublic = value;
            }
        }

        public bool IsImported
        {
            get
            {
                return _IsImported;
            }
            set
            {
                _IsImported = value;
            }
        }

        /// <summary>
        /// This has three states: true, false, or null. A new instance starts as null.
        /// </summary>
        public System.Nullable<bool> IsViewerAnonymous
        {
            get
            {
                return _IsViewerAnonymous;
            }
            set
            {
                _IsViewerAnonymous = value;
            }
        }

        /// <summary>
        /// This is null on a new instance. Guid.Empty is a separate, non-null value.
        /// </summary>
        public Guid? InviteToken
        {
            get
            {
                return _InviteToken;
            }
            set
            {
                _InviteToken = value;
            }
        }
    }
}
