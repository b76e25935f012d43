/*
 * Tracks one indexer batch as a data contract: its type, a pair of long bounds, a public id,
 * lifecycle timestamps, a checkout id with an attempt count, a status, an optional affiliation and
 * a free-form post-processing string. Every DateTime accessor applies the same rule: an
 * Unspecified Kind is re-tagged as Utc without shifting the value, on write and again on read,
 * because DataContractSerializer restores the private fields directly and skips the setters. The
 * other accessors pass values through with no checks, so nothing in this class ties the fields to
 * one another.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class IndexerBatchJob
    {
        /// <summary>
        /// Only instances created with new get this empty extension object; a deserialized instance
        /// keeps whatever the payload held for it.
        /// </summary>
        [DataMember]
        private IndexerBatchJobExtendedProperties extendedProperties = new IndexerBatchJobExtendedProperties();

        public IndexerBatchJobExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        [DataContract]
        public class IndexerBatchJobExtendedProperties
        {}


        [DataMember]
        private IndexerBatchJobType _BatchType;

        public IndexerBatchJobType BatchType
        {
            get
            {
                return _BatchType;
            }
            set
            {
                _BatchType = value;
            }
        }


        /// <summary>
        /// BatchStart and BatchEnd have independent setters. Nothing here requires BatchStart to be
        /// at most BatchEnd, so a pair such as 500 and 100 is stored as given.
        /// </summary>
        [DataMember]
        private long _BatchStart;

        public long BatchStart
        {
            get
            {
                return _BatchStart;
            }
            set
            {
                _BatchStart = value;
            }
        }


        [DataMember]
        private long _BatchEnd;

        public long BatchEnd
        {
            get
            {
                return _BatchEnd;
            }
            set
            {
                _BatchEnd = value;
            }
        }


        [DataMember]
        private Guid _PublicId;

        public Guid PublicId
        {
            get
            {
                return _PublicId;
            }
            set
            {
                _PublicId = value;
            }
        }


        /// <summary>
        /// StartDate is non-nullable, so on an instance where it was never set it holds
        /// DateTime.MinValue, and the first read returns MinValue tagged Utc.
        /// </summary>
        [DataMember]
        private DateTime _StartDate;

        public DateTime StartDate
        {
            get
            {
                if (_StartDate.Kind == DateTimeKind.Unspecified)
                {
                    _StartDate = DateTime.SpecifyKind(_StartDate, DateTimeKind.Utc);
                }

                return _StartDate;
            }
            set
            {
                _StartDate = value;

                if (_StartDate.Kind == DateTimeKind.Unspecified)
                {
                    _StartDate = DateTime.SpecifyKind(_StartDate, DateTimeKind.Utc);
                }
            }
        }
        
        [DataMember]
        private DateTime? _EndDate;

        public DateTime? EndDate
        {
            get
            {
                // Null stays null, and a Local value keeps its Local tag, since only Unspecified
                // is rewritten.
                if ((_EndDate != null) && (_EndDate.Value.Kind == DateTimeKind.Unspecified))
                {
                    _EndDate = DateTime.SpecifyKind(_EndDate.Value, DateTimeKind.Utc);
                }

                return _EndDate;
            }
            set
            {
                _EndDate = value;

                if ((_EndDate != null) && (_EndDate.Value.Kind == DateTimeKind.Unspecified))
                {
                    _EndDate = DateTime.SpecifyKind(_EndDate.Value, DateTimeKind.Utc);
                }
            }
        }

        [DataMember]
        private DateTime? _Heartbeat;

        public DateTime? Heartbeat
        {
            get
            {
                if ((_Heartbeat != null) && (_Heartbeat.Value.Kind == DateTimeKind.Unspecified))
                {
                    _Heartbeat = DateTime.SpecifyKind(_Heartbeat.Value, DateTimeKind.Utc);
                }

                return _Heartbeat;
            }
            set
            {
                _Heartbeat = value;

                if ((_Heartbeat != null) && (_Heartbeat.Value.Kind == DateTimeKind.Unspecified))
                {
                    _Heartbeat = DateTime.SpecifyKind(_Heartbeat.Value, DateTimeKind.Utc);
                }
            }
        }

        [DataMember]
        private bool _RecordedInIndexStatus;

        public bool RecordedInIndexStatus
        {
            get { return _RecordedInIndexStatus; }
            set { _RecordedInIndexStatus = value; }
        }

        /// <summary>
        /// CheckoutId and AttemptCount are plain values. Nothing here clears the one or increments
        /// the other, so every change to either goes through its setter.
        /// </summary>
        [DataMember]
        private Guid? _CheckoutId;

        public Guid? CheckoutId
        {
            get { return _CheckoutId; }
            set { _CheckoutId = value; }
        }

        [DataMember]
        private int _AttemptCount;

        public int AttemptCount
        {
            get { return _AttemptCount; }
            set { _AttemptCount = value; }
        }

        /// <summary>
        /// A fresh instance holds the enum's zero value until Status is set.
        /// </summary>
        [DataMember]
        private IndexerBatchJobStatus _Status;

        public IndexerBatchJobStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        /// <summary>
        /// Null is a valid value here and is distinct from zero.
        /// </summary>
        [DataMember]
        private int? _AffiliationId;

        public int? AffiliationId
        {
            get { return _AffiliationId; }
            set { _AffiliationId = value; }
        }

        [DataMember]
        private DateTime? _IssuedDate;

        public DateTime? IssuedDate
        {
            get
            {
                if ((_IssuedDate != null) && (_IssuedDate.Value.Kind == DateTimeKind.Unspecified))
                {
                    _IssuedDate = DateTime.SpecifyKind(_IssuedDate.Value, DateTimeKind.Utc);
                }

                return _IssuedDate;
            }
            set
            {
                _IssuedDate = value;

                if ((_IssuedDate != null) && (_IssuedDate.Value.Kind == DateTimeKind.Unspecified))
                {
                    _IssuedDate = DateTime.SpecifyKind(_IssuedDate.Value, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// The value is stored and serialized as an opaque string; this class does not parse or
        /// validate it.
        /// </summary>
        [DataMember]
        private string _PostProcessingData;

        public string PostProcessingData
        {
            get { return _PostProcessingData; }
            set { _PostProcessingData = value; }
        }
    }
}
