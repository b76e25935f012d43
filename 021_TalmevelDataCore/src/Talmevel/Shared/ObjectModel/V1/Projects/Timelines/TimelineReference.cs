/*
 * Describes a reference on a project timeline: its own id, the delivery and session it points to,
 * its ProjectReferenceType, a start value and an optional order. All values come from the
 * constructor and the setters are private, so an instance is read-only once built. The class
 * carries no data contract attributes.
 */
using System;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    public class TimelineReference
    {
        public Guid PublicId
        {
            get;
            private set;
        }

        public Guid ReferenceDeliveryPublicId
        {
            get;
            private set;
        }

        public Guid ReferenceSessionPublicId
        {
            get;
            private set;
        }

        public ProjectReferenceType ReferenceType
        {
            get;
            private set;
        }

        public double Start
        {
            get;
            private set;
        }

        public int? Order
        {
            get;
            private set;
        }

        public TimelineReference(
            Guid publicId,
            Guid referenceDeliveryPublicId,
            Guid referenceSessionPublicId,
            ProjectReferenceType referenceType,
            double start,
            int? order)
        {
            Order = order;
            PublicId = publicId;
            ReferenceDeliveryPublicId = referenceDeliveryPublicId;
            ReferenceSessionPublicId = referenceSessionPublicId;
            ReferenceType = referenceType;
            Start = start;
        }
    }
}
