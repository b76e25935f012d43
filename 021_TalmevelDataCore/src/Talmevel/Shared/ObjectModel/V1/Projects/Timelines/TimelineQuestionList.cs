/*
 * Names a question list by public id and records whether it blocks session playback. It is a
 * read-only value set only by its constructor, and all three properties are serialized as data
 * members.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    [DataContract(IsReference = true)]
    public class TimelineQuestionList
    {
        [DataMember]
        public bool IsSessionPlaybackBlocking
        {
            get;
            private set;
        }

        [DataMember]
        public string Name
        {
            get;
            private set;
        }

        [DataMember]
        public Guid PublicId
        {
            get;
            private set;
        }

        public TimelineQuestionList(bool isSessionPlaybackBlocking, string name, Guid publicId)
        {
            IsSessionPlaybackBlocking = isSessionPlaybackBlocking;
            Name = name;
            PublicId = publicId;
        }
    }
}
