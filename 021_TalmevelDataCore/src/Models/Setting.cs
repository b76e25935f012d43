/*
 * Data contract for one active setting value, keyed by affiliation id and name. It holds a
 * storage-type marker, five nullable typed value slots and last-update audit fields. Serialization
 * goes through the private DataMember fields. The properties pass values straight through except
 * LastUpdateDate, which labels unspecified times as UTC. Nothing in this class ties StorageType to
 * which value slot is filled, so readers and writers must agree on that outside it.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents a single row in the Active Setting Values table
    /// </summary>
    [DataContract]
    public class Setting
    {
        #region Member variables

        [DataMember]
        private int _AffiliationId;
        [DataMember]
        private string _Name;
        [DataMember]
        private bool _IsUserSet;
        [DataMember]
        private SiteSettingStorageType _StorageType;

        /// <summary>
        /// Each slot is nullable and independent. Setting one does not clear the others, so several
        /// can hold values at once.
        /// </summary>
        [DataMember]
        private long? _IntegerValue;
        [DataMember]
        private bool? _BooleanValue;
        [DataMember]
        private double? _FloatValue;
        /// <summary>
        /// Unlike the other slots, StringValue is a reference type, so null here plays the role
        /// that HasValue being false plays for the rest.
        /// </summary>
        [DataMember]
        private string _StringValue;
        [DataMember]
        private Guid? _GuidValue;

        /// <summary>
        /// Both audit fields may be null, and the class fills neither of them on its own.
        /// </summary>
        [DataMember]
        private Guid? _LastUpdateUserId;
        [DataMember]
        private DateTime? _LastUpdateDate;
        #endregion

        #region Member propeties

        public int AffiliationId
        {
            get { return _AffiliationId; }
            set
            {
                _AffiliationId = value;
            }
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
            }
        }

        public bool IsUserSet
        {
            get { return _IsUserSet; }
            set
            {
                _IsUserSet = value;
            }
        }

        public SiteSettingStorageType StorageType
        {
            get { return _StorageType; }
            set
            {
                _StorageType = value;
            }
        }

        public long? IntegerValue
        {
            get { return _IntegerValue; }
            set
            {
                _IntegerValue = value;
            }
        }
        public bool? BooleanValue
        {
            get { return _BooleanValue; }
            set
            {
                _BooleanValue = value;
            }
        }
        public double? FloatValue
        {
            get { return _FloatValue; }
            set
            {
                _FloatValue = value;
            }
        }
        public string StringValue
        {
            get { return _StringValue; }
            set
            {
                _StringValue = value;
            }
        }
        public Guid? GuidValue
        {
            get { return _GuidValue; }
            set
            {
                _GuidValue = value;
            }
        }

        public Guid? LastUpdateUserId
        {
            get { return _LastUpdateUserId; }
            set
            {
                _LastUpdateUserId = value;
            }
        }

        /// <summary>
        /// A null date stays null. A value with Kind Unspecified is relabelled UTC with unchanged
        /// ticks, so 08:30 Unspecified reads back as 08:30 Utc. Local values are returned as given.
        /// </summary>
        public DateTime? LastUpdateDate
        {
            get
            {
                // The getter rechecks because deserialization writes _LastUpdateDate directly
                // without calling the setter.
                if (_LastUpdateDate.HasValue && _LastUpdateDate.Value.Kind == DateTimeKind.Unspecified)
                {
                    _LastUpdateDate = DateTime.SpecifyKind(_LastUpdateDate.Value, DateTimeKind.Utc);
                }
                return _LastUpdateDate;
            }
            set
            {
                _LastUpdateDate = value;
                if (_LastUpdateDate.HasValue && _LastUpdateDate.Value.Kind == DateTimeKind.Unspecified)
                {
                    _LastUpdateDate = DateTime.SpecifyKind(_LastUpdateDate.Value, DateTimeKind.Utc);
                }
            }
        }

        #endregion

        #region ExtendedProperties

        /// <summary>
        /// Only instances built with new get this default; a deserialized Setting keeps whatever
        /// the payload held for this field.
        /// </summary>
        [DataMember]
        private SettingExtendedProperties extendedProperties = new SettingExtendedProperties();
        public SettingExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        [DataContract]
        public class SettingExtendedProperties
        {

            public SettingExtendedProperties()
            {
            }
        }

        #endregion
    }
}
