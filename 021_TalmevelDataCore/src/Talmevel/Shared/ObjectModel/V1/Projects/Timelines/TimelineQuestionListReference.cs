/*
 * Places a TimelineQuestionList at an offset on the timeline. Offset and Reference are serialized,
 * while the settable TimelineTimeRelativeToPrimaries is not a data member and is dropped on
 * serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    [DataContract(IsReference = true)]
    public class TimelineQuestionListReference
    {
        [DataMember]
        public TimeSpan Offset
        {
            get;
            private set;
        }

        public TimeSpan? TimelineTimeRelativeToPrimaries
        {
            get;
            set;
        }

        [DataMember]
        public TimelineQuestionList Reference
        {
            get;
            private set;
        }

        public TimelineQuestionListReference(TimelineQuestionList reference, TimeSpan offset)
        {
            Offset = offset;
            Reference = reference;
        }
    }
}
