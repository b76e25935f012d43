/*
 * Models one question list tied to a session. Its own state covers identity, timestamps, a time
 * offset and display flags, and a nested block holds the question data, session and delivery
 * references and content store arguments. Copy builds a duplicate for another session with fresh
 * ids. GetFileId chooses whose id names the stored files, depending on whether a source list's
 * files were copied. Serialization goes through the private [DataMember] fields and the nested
 * type's [DataMember] properties.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using Talmevel.Common;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class QuestionList
    {
        public QuestionListExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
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

        /// <summary>
        /// Relabels rather than converts, so 08:15 with Unspecified kind is returned as 08:15 Utc.
        /// The getter repeats the check because deserialization writes _creationDate directly and
        /// bypasses the setter.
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
        /// Applies the same Utc relabelling as CreationDate, with the same reason for doing it in
        /// both accessors.
        /// </summary>
        public DateTime UpdateDate
        {
            get {
                if (_updateDate.Kind == DateTimeKind.Unspecified)
                {
                    _updateDate = DateTime.SpecifyKind(_updateDate, DateTimeKind.Utc);
                }
                return _updateDate; }
            set 
            {
                _updateDate = value;
                if (_updateDate.Kind == DateTimeKind.Unspecified)
                {
                    _updateDate = DateTime.SpecifyKind(_updateDate, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// Backed by the _time field; this class does not fix the unit of the double.
        /// </summary>
        public double SessionRelativeTime
        {
            get { return _time; }
            set { _time = value; }
        }

        public bool IsSessionPlaybackBlocking
        {
            get { return _IsSessionPlaybackBlocking; }
            set { _IsSessionPlaybackBlocking = value; }
        }
        public bool AllowRetake
        {
            get { return _AllowRetake; }
            set { _AllowRetake = value; }
        }
        public bool ShowFinalGrade
        {
            get { return _ShowFinalGrade; }
            set { _ShowFinalGrade = value; }
        }
        public bool AllowReview
        {
            get { return _AllowReview; }
            set { _AllowReview = value; }
        }
        /// <summary>
        /// Unlike CreationDate and UpdateDate, this value's Kind is stored and returned exactly as
        /// given.
        /// </summary>
        public DateTime? OnlyShowResultsAfter
        {
            get { return _onlyShowResultsAfter; }
            set { _onlyShowResultsAfter = value; }
        }
        public Guid? CopiedFromQuestionListPublicId
        {
            get { return _CopiedFromQuestionListPublicId; }
            set { _CopiedFromQuestionListPublicId = value; }
        }
        public bool? FilesCopied
        {
            get { return _FilesCopied; }
            set { _FilesCopied = value; }
        }
        /// <summary>
        /// Returns the source list's id only when FilesCopied is exactly false and a source id
        /// exists; a null FilesCopied does not count as false. For example, FilesCopied false with
        /// source A gives A. FilesCopied null or true with source A gives this PublicId, and so
        /// does any case with no source id.
        /// </summary>
        public Guid GetFileId() 
        {
            if (FilesCopied == false && CopiedFromQuestionListPublicId.HasValue)
            {
                return CopiedFromQuestionListPublicId.Value;
            }

            return PublicId;
        }

        /// <summary>
        /// Makes a new list for the target session with fresh PublicId and RevisionId, carrying
        /// over the name, both dates, the time offset and the display flags.
        /// CopiedFromQuestionListPublicId and FilesCopied stay null, so GetFileId on the copy
        /// returns the copy's own PublicId. SessionFileId stays Guid.Empty. ContentStoreArguments
        /// is assigned as-is, with no Copy call. ExtendedProperties must be non-null, or reading
        /// QuestionData throws NullReferenceException.
        /// </summary>
        public QuestionList Copy(int targetSessionId, Guid targetSessionPublicId, Guid? targetDeliveryPublicId)
        {
            QuestionList copy = new QuestionList
            {
                Name = this.Name,
                PublicId = TalmevelGuid.NewGuid(),
                RevisionId = TalmevelGuid.NewGuid(),
                CreationDate = this.CreationDate,
                UpdateDate = this.UpdateDate,
                SessionRelativeTime = this.SessionRelativeTime,
                IsSessionPlaybackBlocking = this.IsSessionPlaybackBlocking,
                OnlyShowResultsAfter = this.OnlyShowResultsAfter,
                AllowRetake = this.AllowRetake,
                ShowFinalGrade = this.ShowFinalGrade,
                AllowReview = this.AllowReview,
                ExtendedProperties = new QuestionListExtendedProperties
                {
                    QuestionData = this.ExtendedProperties.QuestionData.Copy(),
                    SessionId = targetSessionId,
                    SessionPublicId = targetSessionPublicId,
                    DeliveryPublicId = targetDeliveryPublicId,
                    ContentStoreArguments = this.ExtendedProperties.ContentStoreArguments
                }
            };

            return copy;
        }
        [DataMember]
        private QuestionListExtendedProperties extendedProperties = new QuestionListExtendedProperties();
        [DataMember]
        private string _Name;
        [DataMember]
        private Guid _PublicId;
        [DataMember]
        private Guid _RevisionId;
        [DataMember]
        private DateTime _creationDate;
        [DataMember]
        private DateTime _updateDate;
        [DataMember]
        private double _time;
        [DataMember]
        private bool _IsSessionPlaybackBlocking;
        [DataMember]
        private bool _AllowRetake;
        [DataMember]
        private bool _ShowFinalGrade;
        [DataMember]
        private bool _AllowReview;
        [DataMember]
        private DateTime? _onlyShowResultsAfter;
        [DataMember]
        private Guid? _CopiedFromQuestionListPublicId;
        /// <summary>
        /// Nullable, so GetFileId returns the source list's id only when this is an explicit false
        /// and a source id is also present.
        /// </summary>
        [DataMember]
        private bool? _FilesCopied;
        
        /// <summary>
        /// Every property in this nested type is a [DataMember], so all six are serialized with the
        /// list.
        /// </summary>
        [DataContract]
        public class QuestionListExtendedProperties
        {
            [DataMember]
            public QuestionListData QuestionData { get; set; }
            [DataMember]
            public int? SessionId { get; set; }
            [DataMember]
            public Guid? SessionPublicId { get; set; }
            [DataMember]
            public Guid SessionFileId { get; set; }
            [DataMember]
            public Guid? DeliveryPublicId { get; set; }
            [DataMember]
            public ContentStoreArguments ContentStoreArguments { get; set; }
        }
    }
}
