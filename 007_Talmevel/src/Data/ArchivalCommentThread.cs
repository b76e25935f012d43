/*
 * Holds one comment thread and its comments as a data contract, serialized under the name
 * CommentThread. The constructor fills the scalar members and starts Comments empty, so callers
 * add ArchivalComment items to it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Talmevel.Data.Core.Models;


namespace Talmevel.Data
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Data.DB", Name = "CommentThread")]
    public class ArchivalCommentThread
    {
        [DataMember]
        public double AbsoluteSeconds { get; set; }
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public bool IsPrivate { get; set; }
        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public Guid EventTargetPublicId { get; set; }
        [DataMember]
        public LifeCycleState LifeCycleState { get; set; }
        [DataMember]
        public DateTime LifeCycleStateChangeDate { get; set; }
        [DataMember]
        public Guid PublicId { get; set; }
        [DataMember]
        public Nullable<Guid> VisibilityUpdatedBy { get; set; }
        [DataMember]
        public Nullable<DateTime> VisibilityUpdateDate { get; set; }

        /// <summary>
        /// Starts empty when built through the constructor, but a deserialized thread gets whatever
        /// the data holds, and is null when the member is missing, since reading skips the
        /// constructor.
        /// </summary>
        [DataMember]
        public List<ArchivalComment> Comments { get; set; }

        public ArchivalCommentThread(double absoluteSeconds, long id, bool isPrivate, DateTime createDate, Guid eventTargetPublicId,
            LifeCycleState lifeCycleState, DateTime lifeCycleStateChangeDate, Guid publicId, Nullable<Guid> visibilityUpdatedBy,
            Nullable<DateTime> VisibilityUpdateDate)
        {
            AbsoluteSeconds = absoluteSeconds;
            Id = id;
            IsPrivate = isPrivate;
            CreateDate = createDate;
            EventTargetPublicId = eventTargetPublicId;
            LifeCycleState = lifeCycleState;
            LifeCycleStateChangeDate = lifeCycleStateChangeDate;
            PublicId = publicId;
            VisibilityUpdatedBy = visibilityUpdatedBy;
            // The parameter has the same name as the property, so this. is needed; without it the
            // parameter would be assigned to itself and the property would stay null.
            this.VisibilityUpdateDate = VisibilityUpdateDate;
            Comments = new List<ArchivalComment>();
        }
    }
}
