using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// CommentThread public model
    /// </summary>
    [DataContract]
    public class CommentThread
    {
        /// <summary>
        /// Gets Id
        /// </summary>
        [DataMember]
        public Guid Id { get; private set; }

        /// <summary>
        /// Gets session relative time
        /// </summary>
        [DataMember]
        public double SessionRelativeTime { get; private set; }

        /// <summary>
        /// Gets whether the thread is private
        /// </summary>
        [DataMember]
        public bool IsPrivate { get; private set; }

        /// <summary>
        /// Gets and Sets TopLevelComment
        /// </summary>
        [DataMember]
        public Comment TopLevelComment { get; set; }

        /// <summary>
        /// Public constructor for comment thread
        /// </summary>
        public CommentThread(Guid id, double sessionRelativeTime, bool isPrivate)
        {
            // Id, SessionRelativeTime and IsPrivate are fixed here through private setters.
            // TopLevelComment is not a constructor argument and stays null until assigned. A
            // DataContract serializer can fill these members without calling this constructor.
            this.Id = id;
            this.SessionRelativeTime = sessionRelativeTime;
            this.IsPrivate = isPrivate;
        }
    }
}
