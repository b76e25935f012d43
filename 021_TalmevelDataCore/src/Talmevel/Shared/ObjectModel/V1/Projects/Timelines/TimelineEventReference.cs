/*
 * Places a TimelineEvent at an offset on a TimelineElement's timeline and stores the duration that
 * TimelineElement computes for it.
 */
using Talmevel.Data;
using Talmevel.Data.Core.Models;
using Talmevel.Shared;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    [DataContract(IsReference = true)]
    public class TimelineEventReference
    {
        [DataMember]
        public TimeSpan Offset
        {
            get;
            private set;
        }

        /// <summary>
        /// Settable but not a data member, so it is lost when the object is serialized.
        /// </summary>
        public TimeSpan? TimelineTimeRelativeToPrimaries
        {
            get;
            set;
        }

        [DataMember]
        public TimelineEvent Reference
        {
            get;
            private set;
        }

        [DataMember]
        public TimeSpan? TimelineDuration
        {
            get;
            set;
        }

        /// <summary>
        /// Wraps a core Event by converting it with TimelineEvent.Create, so each call builds a
        /// separate TimelineEvent.
        /// </summary>
        public TimelineEventReference(Event reference, TimeSpan offset)
        {
            Offset = offset;
            Reference = TimelineEvent.Create(reference);
        }

        public TimelineEventReference(TimelineEvent reference, TimeSpan offset)
        {
            Offset = offset;
            Reference = reference;
        }
    }
}
