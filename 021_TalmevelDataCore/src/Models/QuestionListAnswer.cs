/*
 * Records one answer to a question: the invocation and question it belongs to, an optional option
 * id, free text, a hidden flag and two timestamps. The serializer reads and writes the private
 * [DataMember] fields. The public properties pass values through, except CreationDate and
 * QuizStartTime, which relabel an Unspecified Kind as Utc on both get and set. Because of that, a
 * value written by deserialization also reads back as Utc.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class QuestionListAnswer
    {
        public QuestionListAnswerExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public Guid PublicId
        {
            get { return _PublicId; }
            set { _PublicId = value; }
        }

        public Guid RevisionId
        {
            get { return _RevisionId; }
            set { _RevisionId = value; }
        }

        public Guid InvocationId
        {
            get { return _InvocationId; }
            set { _InvocationId = value; }
        }

        public Guid QuestionId
        {
            get { return _QuestionId; }
            set { _QuestionId = value; }
        }

        /// <summary>
        /// Null when no option id is recorded; nothing here requires either this or TextAnswer to
        /// be set.
        /// </summary>
        public Guid? QuestionOptionId
        {
            get { return _QuestionOptionId; }
            set { _QuestionOptionId = value; }
        }

        /// <summary>
        /// Relabels without converting, and repeats the check in the getter because deserialization
        /// fills _creationDate without calling the setter.
        /// </summary>
        public DateTime CreationDate
        {
            get {
                if (_creationDate.Kind == DateTimeKind.Unspecified)
                {
                    _creationDate = DateTime.SpecifyKind(_creationDate, DateTimeKind.Utc);
                }
                return _creationDate; }
            set 
            {
                _creationDate = value;
                if (_creationDate.Kind == DateTimeKind.Unspecified)
                {
                    _creationDate = DateTime.SpecifyKind(_creationDate, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// Relabels without converting, so 13:05 Unspecified reads back as 13:05 Utc. An unset
        /// field reads as DateTime.MinValue with Utc kind.
        /// </summary>
        public DateTime QuizStartTime
        {
            get {
                if (_quizStartTime.Kind == DateTimeKind.Unspecified)
                {
                    _quizStartTime = DateTime.SpecifyKind(_quizStartTime, DateTimeKind.Utc);
                }
                return _quizStartTime; }
            set 
            {
                _quizStartTime = value;
                if (_quizStartTime.Kind == DateTimeKind.Unspecified)
                {
                    _quizStartTime = DateTime.SpecifyKind(_quizStartTime, DateTimeKind.Utc);
                }
            }
        }

        public string TextAnswer
        {
            get { return _TextAnswer; }
            set { _TextAnswer = value; }
        }

        public bool Hidden
        {
            get { return _Hidden; }
            set { _Hidden = value; }
        }
        [DataMember]
        private QuestionListAnswerExtendedProperties extendedProperties = new QuestionListAnswerExtendedProperties();
        [DataMember]
        private Guid _PublicId;
        [DataMember]
        private Guid _RevisionId;
        [DataMember]
        private Guid _InvocationId;
        [DataMember]
        private Guid _QuestionId;
        [DataMember]
        private Guid? _QuestionOptionId;
        [DataMember]
        private DateTime _creationDate;
        [DataMember]
        private DateTime _quizStartTime;
        [DataMember]
        private string _TextAnswer;
        [DataMember]
        private bool _Hidden;
        
        /// <summary>
        /// These three properties have no [DataMember] attribute, so within this [DataContract]
        /// type the serializer neither writes nor reads them; they hold values only in memory.
        /// </summary>
        [DataContract]
        public class QuestionListAnswerExtendedProperties
        {
            public Guid QuestionListPublicId { get; set; }
            public Guid DeliveryId { get; set; }
            public Guid UserId { get; set; }
        }
    }
}
