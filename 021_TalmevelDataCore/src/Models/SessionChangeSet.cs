using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Talmevel.Shared;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// This class is used to hold data read from the ChangeSets database table upon deserialization.
    /// This table stores data corresponding to sets of changes made to sessions (or subsets of session content).
    /// </summary>
    [DataContract]
    public class SessionChangeSet
    {
        /// <summary>
        /// Created eagerly so a new instance never exposes a null ExtendedProperties.
        /// </summary>
        [DataMember]
        private SessionChangeSetExtendedProperties extendedProperties = new SessionChangeSetExtendedProperties();
        public SessionChangeSetExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        [DataMember]
        private System.Guid _PublicId;

        /// <summary>
        /// CreationDate, LastUpdateDate and CommittedDate are doubles, so they get no DateTime kind
        /// handling.
        /// </summary>
        [DataMember]
        private double _CreationDate;

        [DataMember]
        private System.Guid _CreatorUserId;

        [DataMember]
        private double _LastUpdateDate;

        /// <summary>
        /// Null means the change set has not been committed; a value records when it was.
        /// </summary>
        [DataMember]
        private double? _CommittedDate;

        /// <summary>
        /// Stored as XML so the edit payload is kept as one opaque value; GetEdits and SetEdits
        /// convert it to and from SerializedData.
        /// </summary>
        [DataMember]
        private XElement _Edits;

        public System.Guid PublicId 
        {  
            get { return _PublicId; }  
            set { _PublicId = value; }  
        }

        public double CreationDate 
        {  
            get { return _CreationDate; }  
            set { _CreationDate = value; }  
        }

        public System.Guid CreatorUserId 
        {  
            get { return _CreatorUserId; }  
            set { _CreatorUserId = value; }  
        }

        public double LastUpdateDate 
        {  
            get { return _LastUpdateDate; }  
            set { _LastUpdateDate = value; }  
        }

        public double? CommittedDate 
        {  
            get { return _CommittedDate; }  
            set { _CommittedDate = value; }  
        }

        public XElement Edits 
        {  
            get { return _Edits; }  
            set { _Edits = value; }  
        }

        /// <summary>
        /// Builds a new SerializedData from Edits on each call, so changes to the returned object
        /// are not kept until passed back through SetEdits.
        /// </summary>
        public SerializedData GetEdits()
        {
            return TalmevelSerializer.Deserialize<SerializedData>(Edits);
        }

        /// <summary>
        /// Replaces Edits wholesale; any XML already held is discarded rather than merged.
        /// </summary>
        public void SetEdits(SerializedData edits)
        {
            Edits = TalmevelSerializer.XSerialize<SerializedData>(edits);
        }

        /// <summary>
        /// The members here carry no DataMember attribute, so the data contract serializer skips
        /// them and they travel only in memory.
        /// </summary>
        [DataContract]
        public class SessionChangeSetExtendedProperties
        {
            public System.Guid DeliveryPublicId { get; set; }

            public string OwnerFullName { get; set; }

            public Nullable<System.Guid> OwnerId { get; set; }
        }

        /// <summary>
        /// The edit payload held in Edits. Each array may be null when that kind of change is
        /// absent.
        /// </summary>
        [DataContract]
        public class SerializedData
        {
            /// <summary>
            /// If this changeset contains edits to a session, SessionId should be set to
            /// the session's PublicId. If it contains any other edits, SessionId should
            /// be Guid.Empty.
            /// </summary>
            [DataMember]
            public Guid SessionId { get; set; }

            /// <summary>
            /// Cuts which are to be replaced, or Updated, in the associated session.
            /// </summary>
            [DataMember]
            public Cut[] CutsToReplace { get; set; }

            /// <summary>
            /// Streams which are to be updated in the associated session.
            /// </summary>
            [DataMember]
            public Stream[] StreamsToUpdate { get; set; }

            /// <summary>
            /// SlideDecks which are to be deleted from the associated session.
            /// </summary>
            [DataMember]
            public SlideDeck[] SlideDecksToDelete { get; set; }

            /// <summary>
            /// Events which are to be added to the associated session, or existing events which are to be overwritten.
            /// </summary>
            [DataMember]
            public Event[] EventsToAdd { get; set; }

            /// <summary>
            /// Events which are to be updated (by Event.Id) in the associated session.
            /// </summary>
            [DataMember]
            public Event[] EventsToUpdate { get; set; }

            /// <summary>
            /// Events which are to be deleted (by Event.EventListId and Event.Id) from the associated session.
            /// </summary>
            [DataMember]
            public Event[] EventsToDelete { get; set; }

            /// <summary>
            /// QuestionLists which are to be updated, or added, in the associated session.
            /// </summary>
            [DataMember]
            public QuestionList[] QuestionListRevisions { get; set; }

            /// <summary>
            /// QuestionLists which are to be deleted from the associated session.
            /// Each ID should point to a Public QuestionList's PublicId.
            /// </summary>
            [DataMember]
            public Guid[] QuestionListIdsToDelete { get; set; }

            /// <summary>
            /// Changes to make to the display data of the session's streams.
            /// </summary>
            [DataMember]
            public Core.Models.Changes.StreamChanges StreamChanges { get; set; }

            /// <summary>
            /// Changes to make to delivery references of the session.
            /// </summary>
            [DataMember]
            public Core.Models.Changes.DeliveryReferenceChanges DeliveryReferences { get; set; }

            /// <summary>
            /// If NormalizeVolume is true then normalize the volume of renders that are created after the edit.
            /// </summary>
            [DataMember]
            public bool NormalizeVolume { get; set; }
        }
    }
}
