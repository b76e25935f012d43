using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    using Talmevel.Shared;

    /// <summary>
    /// Represents Ocr task data
    ///
    /// This is supposed to represent the data involved in the ocr task
    /// </summary>
    [DataContract]
    public class OcrTaskData
    {
        /// <summary>
        /// Guid that the database defines as the primary key for a stream.
        /// </summary>
        [DataMember]
        private Guid _StreamId;

        /// <summary>
        /// Unique tag that HM assigns to a stream when it syncs it, that is stored in the database.
        /// </summary>
        [DataMember]
        private string _StreamTag;
        
        /// <summary>
        /// Language to do recognition in.
        /// </summary>
        [DataMember]
        private Nullable<ContentLanguage> _Language;

        /// <summary>
        /// How Ocr should handle adding events to the table of content.
        /// </summary>
        [DataMember]
        private Nullable<SmartOcrTocBehavior> _TocBehavior;

        /// <summary>
        /// What event to add candidate slide change events to the toc of if TocBehavior is Candidates.
        /// </summary>
        [DataMember]
        private Nullable<Guid> _TocEventTargetId;
        /// <summary>
        /// What event to add candidate slide change events or titles linked to specific candidate events to ("placeholders") to the table of contents of
        /// if TocBehavior is Candidates or Automatic.
        /// </summary>
        [DataMember]
        private Nullable<Guid> _CandidateTocEventTargetId;


        /// <summary>
        /// The total duration of the stream to match with Smart OCR caption timing.
        /// </summary>
        [DataMember]
        private Nullable<double> _StreamDuration;
        
        /// <summary>
        /// If true, Ocr should try to match captions to its internal timeline to get more exact timing.
        /// </summary>
        [DataMember]
        private Nullable<bool> _UseSmartTiming;

        /// <summary>
        /// May be null after deserialization because the initializer does not run.
        /// </summary>
        [DataMember]
        private OcrTaskDataExtendedProperties extendedProperties = new OcrTaskDataExtendedProperties();
        public OcrTaskDataExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        /// <summary>
        /// Guid that the database defines as the primary key for a stream.
        /// </summary>
        public Guid StreamId
        {
            get { return this._StreamId; }
            set { this._StreamId = value; }
        }

        /// <summary>
        /// Unique tag that HM assigns to a stream when it syncs it, that is stored in the database.
        /// </summary>
        public string StreamTag
        {
            get { return this._StreamTag; }
            set { this._StreamTag = value; }
        }
        
        /// <summary>
        /// Language to do recognition in.
        /// </summary>
        public Nullable<ContentLanguage> Language
        {
            // Nullable, so null means no language was chosen, which is separate from any enum
            // value.
            get { return this._Language; }
            set { this._Language = value; }
        }

        /// <summary>
        /// How Ocr should handle adding events to the table of content.
        /// </summary>
        public Nullable<SmartOcrTocBehavior> TocBehavior
        {
            get { return this._TocBehavior; }
            set { this._TocBehavior = value; }
        }

        /// <summary>
        /// What event to add candidate slide change events to the toc off if TocBehavior is Candidates.
        /// </summary>
        public Nullable<Guid> TocEventTargetId
        {
            get { return this._TocEventTargetId; }
            // Only meaningful when TocBehavior is Candidates; the class does not check this, so a
            // target can be set under any behavior.
            set { this._TocEventTargetId = value; }
        }
        /// <summary>
        /// What event to add candidate slide change events or titles linked to specific candidate events to ("placeholders") to the table of contents of
        /// if TocBehavior is Candidates or Automatic.
        /// </summary>
        public Nullable<Guid> CandidateTocEventTargetId
        {
            get { return this._CandidateTocEventTargetId; }
            // Used when TocBehavior is Candidates or Automatic, by the comment's rule; nothing
            // here enforces that pairing.
            set { this._CandidateTocEventTargetId = value; }
        }


        /// <summary>
        /// The total duration of the stream to match with Smart OCR caption timing.
        /// </summary>
        public Nullable<double> StreamDuration
        {
            get { return this._StreamDuration; }
            set { this._StreamDuration = value; }
        }

        /// <summary>
        /// If true, Ocr should try to match captions to its internal timeline to get more exact timing.
        /// </summary>
        public Nullable<bool> UseSmartTiming
        {
            // Three states: null leaves the choice unset, separate from an explicit false.
            get { return this._UseSmartTiming; }
            set { this._UseSmartTiming = value; }
        }

        /// <summary>
        /// Empty extension contract, serialized with the task data.
        /// </summary>
        [DataContract]
        public class OcrTaskDataExtendedProperties
        {
        }
    }
}
