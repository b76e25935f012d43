using System;
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents a delivery (template) list
    ///
    /// This is supposed to represent a single delivery list
    /// </summary>
    [DataContract]
    public class DeliveryList
    {
        /// <summary>
        /// PublicId for uniqueness across service - stored as binary(16) in database
        /// </summary>
        [DataMember]
        private Guid _publicID;

        /// <summary>
        /// Delivery List's affiliation
        /// </summary>
        [DataMember]
        private int _affiliationId;

        /// <summary>
        /// Delivery List's friendly name
        /// </summary>
        [DataMember]
        private string _name;

        /// <summary>
        /// Type of built-in list if relevant
        /// </summary>
        [DataMember]
        private DeliveryListType _builtInType;

        /// <summary>
        /// GUID of creator
        /// </summary>
        [DataMember]
        private Guid _createdBy;

        /// <summary>
        /// Date of list creation
        /// </summary>
        [DataMember]
        private DateTime _creationDate;

        /// <summary>
        /// Date of last list update
        /// </summary>
        [DataMember]
        private DateTime _updateDate;

        /// <summary>
        /// Whether the list is deleted
        /// </summary>
        [DataMember]
        private bool _isDeleted;

        /// <summary>
        /// May be null after deserialization because the initializer does not run.
        /// </summary>
        [DataMember]
        private DeliveryListExtendedProperties extendedProperties = new DeliveryListExtendedProperties();
        public DeliveryListExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        /// <summary>
        /// PublicId for uniqueness across service - stored as binary(16) in database
        /// </summary>
        public Guid PublicId
        {
            get { return this._publicID; }
            set { this._publicID = value; }
        }

        /// <summary>
        /// Delivery List's affiliation
        /// </summary>
        public int AffiliationId
        {
            get { return this._affiliationId; }
            set { this._affiliationId = value; }
        }

        /// <summary>
        /// Delivery List's friendly name
        /// </summary>
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        /// <summary>
        /// Type of built-in list if relevant
        /// </summary>
        public DeliveryListType BuiltInType
        {
            get { return this._builtInType; }
            set { this._builtInType = value; }
        }

        /// <summary>
        /// GUID of creator
        /// </summary>
        public Guid CreatedBy
        {
            get { return this._createdBy; }
            set { this._createdBy = value; }
        }

        /// <summary>
        /// Date of list creation
        /// </summary>
        public DateTime CreationDate
        {
            get
            {
                // Deserialized values bypass the setter, so the getter relabels an Unspecified
                // kind as UTC and stores it back; the ticks are unchanged.
                if (_creationDate.Kind == DateTimeKind.Unspecified) _creationDate = DateTime.SpecifyKind(_creationDate, DateTimeKind.Utc);
                return this._creationDate;
            }
            set
            {
                _creationDate = value;
                // Relabels without converting: an Unspecified 08:00 is kept as 08:00 UTC.
                if (_creationDate.Kind == DateTimeKind.Unspecified) _creationDate = DateTime.SpecifyKind(_creationDate, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Date of last list update
        /// </summary>
        public DateTime UpdateDate
        {
            get
            {
                // Same read-time relabelling as CreationDate; nothing checks that UpdateDate is
                // not earlier than CreationDate.
                if (_updateDate.Kind == DateTimeKind.Unspecified) _updateDate = DateTime.SpecifyKind(_updateDate, DateTimeKind.Utc);
                return this._updateDate;
            }
            set
            {
                _updateDate = value;
                // Setting the value also relabels an Unspecified kind as UTC.
                if (_updateDate.Kind == DateTimeKind.Unspecified) _updateDate = DateTime.SpecifyKind(_updateDate, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Whether the list is deleted
        /// </summary>
        public bool IsDeleted
        {
            get { return this._isDeleted; }
            // A flag only; setting it does not remove the list or change any other member.
            set { this._isDeleted = value; }
        }

        /// <summary>
        /// Empty extension contract, serialized with the list.
        /// </summary>
        [DataContract]
        public class DeliveryListExtendedProperties
        {
        }
    }
}
