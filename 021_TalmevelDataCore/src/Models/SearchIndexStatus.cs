/*
 * Holds the state of a search index as a data contract: four optional activity timestamps, a
 * creation date, public and index Guids, the last change log id, and a rebuild status paired with
 * a rebuild target for each of six categories (delivery, event, folder, user, user group and tag).
 * Each status shares its numeric type with its target: int? for delivery, event, folder and user
 * group, and long? for user and tag, so the two compare without conversion. All DateTime accessors
 * re-tag Unspecified values as Utc on write and on read. The other accessors pass values through,
 * and null is accepted wherever the type allows it.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class SearchIndexStatus
    {
        /// <summary>
        /// The initializer runs only for instances built with new. DataContractSerializer creates
        /// objects without it, so a deserialized status keeps whatever the payload held here,
        /// including null.
        /// </summary>
        [DataMember]
        private SearchIndexStatusExtendedProperties extendedProperties = new SearchIndexStatusExtendedProperties();

        public SearchIndexStatusExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        [DataContract]
        public class SearchIndexStatusExtendedProperties
        {}

        [DataMember]
        private DateTime? _LastIndexDate;

        public DateTime? LastIndexDate
        {
            get
            {
                // The getter repeats the setter's check because deserialization writes
                // _LastIndexDate without calling the setter. SpecifyKind changes the tag only, so
                // an Unspecified 14:00 reads back as 14:00 Utc rather than being converted, and a
                // Local value stays Local. The corrected value is written back, so the branch runs
                // at most once per stored value.
                if ((_LastIndexDate != null) && (_LastIndexDate.Value.Kind == DateTimeKind.Unspecified))
                {
                    _LastIndexDate = DateTime.SpecifyKind(_LastIndexDate.Value, DateTimeKind.Utc);
                }

                return _LastIndexDate;
            }
            set
            {
                _LastIndexDate = value;

                if ((_LastIndexDate != null) && (_LastIndexDate.Value.Kind == DateTimeKind.Unspecified))
                {
                    _LastIndexDate = DateTime.SpecifyKind(_LastIndexDate.Value, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// LastRebuildDate follows the same Unspecified-to-Utc rule as LastIndexDate, and null
        /// passes through untouched.
        /// </summary>
        [DataMember]
        private DateTime? _LastRebuildDate;

        public DateTime? LastRebuildDate
        {
            get
            {
                if ((_LastRebuildDate != null) && (_LastRebuildDate.Value.Kind == DateTimeKind.Unspecified))
                {
                    _LastRebuildDate = DateTime.SpecifyKind(_LastRebuildDate.Value, DateTimeKind.Utc);
                }

                return _LastRebuildDate;
            }
            set
            {
                _LastRebuildDate = value;

                if ((_LastRebuildDate != null) && (_LastRebuildDate.Value.Kind == DateTimeKind.Unspecified))
                {
                    _LastRebuildDate = DateTime.SpecifyKind(_LastRebuildDate.Value, DateTimeKind.Utc);
                }
            }
        }

        [DataMember]
        private DateTime? _LastUpdateDate;

        public DateTime? LastUpdateDate
        {
            get
            {
                if ((_LastUpdateDate != null) && (_LastUpdateDate.Value.Kind == DateTimeKind.Unspecified))
                {
                    _LastUpdateDate = DateTime.SpecifyKind(_LastUpdateDate.Value, DateTimeKind.Utc);
                }

                return _LastUpdateDate;
            }
            set
            {
                _LastUpdateDate = value;

                if ((_LastUpdateDate != null) && (_LastUpdateDate.Value.Kind == DateTimeKind.Unspecified))
                {
                    _LastUpdateDate = DateTime.SpecifyKind(_LastUpdateDate.Value, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// LastMaintenanceDate follows the same normalization; a Utc or Local value is stored
        /// unchanged.
        /// </summary>
        [DataMember]
        private DateTime? _LastMaintenanceDate;

        public DateTime? LastMaintenanceDate
        {
            get
            {
                if ((_LastMaintenanceDate != null) && (_LastMaintenanceDate.Value.Kind == DateTimeKind.Unspecified))
                {
                    _LastMaintenanceDate = DateTime.SpecifyKind(_LastMaintenanceDate.Value, DateTimeKind.Utc);
                }

                return _LastMaintenanceDate;
            }
            set
            {
                _LastMaintenanceDate = value;

                if ((_LastMaintenanceDate != null) && (_LastMaintenanceDate.Value.Kind == DateTimeKind.Unspecified))
                {
                    _LastMaintenanceDate = DateTime.SpecifyKind(_LastMaintenanceDate.Value, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// None of the six rebuild status fields has a range, so negative numbers, zero and values
        /// above the matching target are all stored as given.
        /// </summary>
        [DataMember]
        private int? _DeliveryRebuildStatus;

        public int? DeliveryRebuildStatus
        {
            get { return _DeliveryRebuildStatus; }
            set { _DeliveryRebuildStatus = value; }
        }

        [DataMember]
        private int? _EventRebuildStatus;

        public int? EventRebuildStatus
        {
            get { return _EventRebuildStatus; }
            set { _EventRebuildStatus = value; }
        }

        [DataMember]
        private int? _FolderRebuildStatus;

        public int? FolderRebuildStatus
        {
            get { return _FolderRebuildStatus; }
            set { _FolderRebuildStatus = value; }
        }

        /// <summary>
        /// User rebuild status uses long? rather than int?, matching UserRebuildTarget.
        /// </summary>
        [DataMember]
        private long? _UserRebuildStatus;

        public long? UserRebuildStatus
        {
            get { return _UserRebuildStatus; }
            set { _UserRebuildStatus = value; }
        }

        [DataMember]
        private int? _UserGroupRebuildStatus;

        public int? UserGroupRebuildStatus
        {
            get { return _UserGroupRebuildStatus; }
            set { _UserGroupRebuildStatus = value; }
        }

        [DataMember]
        private long? _TagRebuildStatus;

        public long? TagRebuildStatus
        {
            get { return _TagRebuildStatus; }
            set { _TagRebuildStatus = value; }
        }

        /// <summary>
        /// PublicId and IndexId are both nullable and independent. Nothing here requires either one
        /// to be set or requires them to differ.
        /// </summary>
        [DataMember]
        private Guid? _PublicId;

        public Guid? PublicId
        {
            get
            {
                return _PublicId;
            }

            set
            {
                _PublicId = value;
            }
        }

        [DataMember]
        private Guid? _IndexId;

        public Guid? IndexId
        {
            get
            {
                return _IndexId;
            }

            set
            {
                _IndexId = value;
            }
        }

        /// <summary>
        /// This field is non-nullable, so a status whose creation date was never set holds
        /// DateTime.MinValue. The first read returns that MinValue tagged Utc, never null.
        /// </summary>
        [DataMember]
        private DateTime _CreationDate;

        public DateTime CreationDate
        {
            get
            {
                // This check runs on every read because a deserialized value arrives in the field
                // without passing through the setter below.
                if (_CreationDate.Kind == DateTimeKind.Unspecified)
                {
                    _CreationDate = DateTime.SpecifyKind(_CreationDate, DateTimeKind.Utc);
                }

                return _CreationDate;
            }
            set
            {
                _CreationDate = value;

                if (_CreationDate.Kind == DateTimeKind.Unspecified)
                {
                    _CreationDate = DateTime.SpecifyKind(_CreationDate, DateTimeKind.Utc);
                }
            }
        }
        
        /// <summary>
        /// Nullable&lt;long&gt; is the same type as long?, so null here is distinct from 0 just as
        /// in the other nullable fields.
        /// </summary>
        [DataMember]
        private Nullable<long> _LastChangeLogId;

        public Nullable<long> LastChangeLogId
        {
            get
            {
                return _LastChangeLogId;
            }

            set
            {
                _LastChangeLogId = value;
            }
        }

        /// <summary>
        /// Each rebuild target pairs with the rebuild status of the same category and type. Setting
        /// a target leaves its status untouched, and neither is validated against the other.
        /// </summary>
        [DataMember]
        private int? _DeliveryRebuildTarget;

        public int? DeliveryRebuildTarget
        {
            get
            {
                return _DeliveryRebuildTarget;
            }
            set
            {
                _DeliveryRebuildTarget = value;
            }
        }

        [DataMember]
        private int? _EventRebuildTarget;

        public int? EventRebuildTarget
        {
            get
            {
                return _EventRebuildTarget;
            }
            set
            {
                _EventRebuildTarget = value;
            }
        }

        [DataMember]
        private int? _FolderRebuildTarget;

        public int? FolderRebuildTarget
        {
            get
            {
                return _FolderRebuildTarget;
            }
            set
            {
                _FolderRebuildTarget = value;
            }
        }

        /// <summary>
        /// Like UserRebuildStatus, this is long?, so it can hold values beyond int.MaxValue, for
        /// example 3000000000, that the int? targets cannot.
        /// </summary>
        [DataMember]
        private long? _UserRebuildTarget;

        public long? UserRebuildTarget
        {
            get
            {
                return _UserRebuildTarget;
            }
            set
            {
                _UserRebuildTarget = value;
            }
        }

        [DataMember]
        private int? _UserGroupRebuildTarget;

        public int? UserGroupRebuildTarget
        {
            get
            {
                return _UserGroupRebuildTarget;
            }
            set
            {
                _UserGroupRebuildTarget = value;
            }
        }
        
        /// <summary>
        /// TagRebuildTarget is the other long? target and matches TagRebuildStatus.
        /// </summary>
        [DataMember]
        private long? _TagRebuildTarget;

        public long? TagRebuildTarget
        {
            get
            {
                return _TagRebuildTarget;
            }
            set
            {
                _TagRebuildTarget = value;
            }
        }

    }
}
