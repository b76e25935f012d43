using Talmevel.Data.Core.Models.Changes;
using Talmevel.Shared.ObjectModel.V1.Projects;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class DeliveryReference
    {
        public DeliveryReferenceExtendedProperties ExtendedProperties { get { return this.extendedProperties; } set { this.extendedProperties = value; } }

        /// <summary>
        /// The id of the referenced delivery (there is no explicit DB-level constraint, we check manually)
        /// </summary>
        [DataMember]
        private Guid _PublicID;
        public Guid PublicID
        {
            get { return this._PublicID; }
            set { this._PublicID = value; }
        }

        /// <summary>
        /// The start time of the delivery in this context
        /// </summary>
        [DataMember]
        private double _Start;
        public double Start
        {
            get { return this._Start; }
            set { this._Start = value; }
        }

        /// <summary>
        /// The type of delivery (e.g. from a folder upload, an embedded video, a linked session.) to help front-end code render properly
        /// </summary>
        [DataMember]
        private ProjectReferenceType _ReferenceType;
        public ProjectReferenceType ReferenceType
        {
            get { return this._ReferenceType; }
            set { this._ReferenceType = value; }
        }

        /// <summary>
        /// Nullable, so a reference with no set play order is allowed; nothing here checks that
        /// orders are unique.
        /// </summary>
        [DataMember]
        private int? _Order;
        public int? Order
        {
            get { return this._Order; }
            set { this._Order = value; }
        }

        [DataMember]
        private DeliveryReferenceExtendedProperties extendedProperties = new DeliveryReferenceExtendedProperties();

        [DataContract]
        public class DeliveryReferenceExtendedProperties
        {
            /// <summary>
            /// The id of the referenced delivery (there is no explicit DB-level constraint, we check manually)
            /// </summary>
            [DataMember]
            public Guid ReferencedDeliveryPublicId { get; set; }

            public string ReferencedSessionName { get; set; }

            public string ReferencedSessionFolderName { get; set; }

            public string ReferencedSessionViewerUri { get; set; }

            /// <summary>
            /// Livecast module isn't always available, but we need the ability to filter references 
            /// so make it accessible to core library anyway.
            /// </summary>
            public HostDelivery HostDelivery { get; set; }

            public bool ReferenceCopy { get; set; }
        }

        /// <summary>
        /// Properties exposed specifically for livecast
        /// </summary>
        public class HostDelivery
        {
            /// <summary>
            /// The lifecycle state of the delivery, for hiding editor deliveries
            /// </summary>
            public LifeCycleState LifeCycleState { get; set; }

            /// <summary>
            /// The type of object represented by this delivery, e.g. "Folder" or "Broadcast"
            /// </summary>
            public PlayableObjectType PlayableObjectType { get; set; }

            /// <summary> 
            /// A unique, non-sequential identifier for this delivery 
            /// </summary>
            public Guid PublicId { get; set; }

            /// <summary>
            /// The title of this delivery
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// The URL prefix which can be used to construct URLs for this delivery's nested deliveries 
            /// </summary>
            public string ViewerUri { get; set; }

            /// <summary>
            /// The GUID of the parent Session Group
            /// </summary>
            public Guid SessionGroupPublicId { get; set; }

            /// <summary>
            /// The human-readable name of the parent Session Group
            /// </summary>
            public string SessionGroupName { get; set; }

            /// <summary>
            /// The first name of the owner user (uploader) of this delivery
            /// </summary>
            public string OwnerFirstName { get; set; }

            /// <summary>
            /// The last name of the owner user (uploader) of this delivery
            /// </summary>
            public string OwnerLastName { get; set; }

            /// <summary>
            /// The email address of the owner user (uploader) of this delivery
            /// </summary>
            public string OwnerEmail { get; set; }

            /// <summary>
            /// The owner's user ID
            /// </summary>
            public Guid? OwnerUserId { get; set; }

            /// <summary>
            /// The owner's username
            /// </summary>
            public string OwnerUserName { get; set; }
        }

        /// <summary>
        /// One type serves reads, creates and updates through the two interfaces, so a member added
        /// here shows up on all three paths.
        /// </summary>
        [DataContract]
        public class Read : IDeliveryReferenceCreate, IDeliveryReferenceUpdate
        {
            /// <summary>
            /// The (non-sequential) ID of this reference object
            /// </summary>
            [DataMember]
            public Guid PublicId { get; set; }

            /// <summary>
            /// The (non-sequential) ID of the referenced delivery
            /// </summary>
            [DataMember]
            public Guid ReferencedDeliveryPublicId { get; set; }

            /// <summary>
            /// Full name of the referenced session including folders. "Folder1/Folder2/Session1"
            /// </summary>
            [DataMember]
            public string ReferencedDeliveryFullName { get; set; }

            /// <summary>
            /// Duration of the session referenced, in seconds
            /// </summary>
            [DataMember]
            public double? ReferencedDeliveryDuration { get; set; }

            /// <summary>
            /// The starting offset of the referenced session into the current session, in seconds.
            /// </summary>
            [DataMember]
            public double Start { get; set; }

            /// <summary>
            /// [Optional] Order in which the deliveries should be played relative to each other when 
            /// referenced into the same delivery. Should be unique per primary delivery.
            /// </summary>
            [DataMember]
            public int? Order { get; set; }

            /// <summary>
            /// The cuts that should be applied to this reference.
            /// </summary>
            [DataMember]
            public DeliveryReferenceCreateCut[] Cuts { get; set; }
        }
    }
}
