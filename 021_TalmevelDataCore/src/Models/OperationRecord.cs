using Talmevel.Shared;
using System;
using System.Runtime.Serialization;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Common.Enums;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents a operation for whole history
    ///
    /// This is supposed to represent a single operation record occurance
    /// </summary>
    [DataContract]
    public class OperationRecord
    {
        /// <summary>
        /// ID stored in the operation table
        /// </summary>
        [DataMember]
        private System.Guid _PublicId;

        /// <summary>
        /// The operation type
        /// </summary>
        [DataMember]
        private Talmevel.Shared.OperationType _OperationType;

        /// <summary>
        /// The start time
        /// </summary>
        [DataMember]
        private DateTime _StartTime;

        /// <summary>
        /// The end time of the operation.  Will be NULL until we are done processing.
        /// </summary>
        [DataMember]
        private System.Nullable<DateTime> _EndTime;

        /// <summary>
        /// We don't save any details of the failures for the time being.  If it failed, it was a "success" therefore.
        /// </summary>
        [DataMember]
        private bool _Success;

        /// <summary>
        /// The failure code if operation failed.  If operation is successfull, will be NULL.
        /// </summary>
        [DataMember]
        private System.Nullable<int> _FailureCode;

        /// <summary>
        /// The ID of the job for this operation, if relevant.
        /// </summary>
        [DataMember]
        private System.Nullable<Guid> _JobPublicId;

        /// <summary>
        /// The ID of the service executing the operation - HM, PSS, SO, etc...
        /// </summary>
        [DataMember]
        private System.Nullable<Guid> _ServiceId;

        /// <summary>
        /// The ID of the session on which the operation is operating, if relevant.
        /// </summary>
        [DataMember]
        private System.Nullable<Guid> _SessionPublicId;

        /// <summary>
        /// The ID of the stream on which the operation is operating, if relevant.
        /// </summary>
        [DataMember]
        private System.Nullable<Guid> _StreamPublicId;

        /// <summary>
        /// The Duration of the resulting encode
        /// </summary>
        [DataMember]
        private System.Nullable<Double> _TargetDuration;

        /// <summary>
        /// The target bitrate of the resulting encode
        /// </summary>
        [DataMember]
        private System.Nullable<int> _TargetBitrate;

        /// <summary>
        /// The Machine name of the operations
        /// </summary>
        [DataMember]
        private String _MachineName;

        /// <summary>
        /// The version of the job processed
        /// </summary>
        [DataMember]
        private String _Version;

        /// <summary>
        /// The object that was downloaded from S3
        /// </summary>
        [DataMember]
        private String _ObjectKey;

        /// <summary>
        /// The size of the object downloaded.  i.e. the individual part if multipart download
        /// </summary>
        [DataMember]
        private System.Nullable<Int64> _SizeInBytes;


        /// <summary>
        /// Specifies how many times the specific download has failed.  This is so we can track
        /// how many re-download is required to get full download of video files.
        /// </summary>
        [DataMember]
        private System.Nullable<Int32> _FailureCount;

        /// <summary>
        /// The maximum wait time (in milliseconds) incurred by any failed delivery attempt.  This is a stopgap
        /// solution for now, could impact performance of HM slightly if delivery wait time is very high - but
        /// this is rare case and will be replaced by general solution shortly.
        /// </summary>
        [DataMember]
        private System.Nullable<Int32> _TimeFailedAttempts;

        /// <summary>
        /// The new content-store the operation is operating against.
        /// </summary>
        [DataMember]
        private System.Nullable<PreferredContentStoreType> _ContentStoreType;

        /// <summary>
        /// Instance type indicates whether this is a spot or a on-demand instance.
        /// </summary>
        [DataMember]
        private System.Nullable<AwsInstanceType> _InstanceType;

        /// <summary>
        /// The field initializer does not run when the DataContract serializer creates the object
        /// without a constructor, so this can be null after deserialization if the payload omits
        /// it.
        /// </summary>
        [DataMember]
        private OperationRecordExtendedProperties extendedProperties = new OperationRecordExtendedProperties();
        public OperationRecordExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            // The setter accepts null, so callers reading ExtendedProperties must not assume a
            // non-null instance.
            set { this.extendedProperties = value; }
        }

        /// <summary>
        /// ID stored in the operation table
        /// </summary>
        public System.Guid PublicId
        {
            get { return this._PublicId; }
            set { this._PublicId = value; }
        }

        /// <summary>
        /// The operation type
        /// </summary>
        public Talmevel.Shared.OperationType OperationType
        {
            get { return this._OperationType; }
            set { this._OperationType = value; }
        }

        /// <summary>
        /// The start time
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                // The setter already normalizes, but a value filled in by the DataContract
                // serializer bypasses the setter, so the getter repeats the check. An Unspecified
                // time is relabelled as UTC without shifting its ticks; Local times are left as
                // they are.
                if (_StartTime.Kind == DateTimeKind.Unspecified) _StartTime = DateTime.SpecifyKind(_StartTime, DateTimeKind.Utc);
                return this._StartTime;
            }
            set
            {
                _StartTime = value;
                // Normalizing on set means a caller reading the field right after assignment sees
                // UTC kind, e.g. 2:00 Unspecified is stored as 2:00 UTC, not converted from local
                // time.
                if (_StartTime.Kind == DateTimeKind.Unspecified) _StartTime = DateTime.SpecifyKind(_StartTime, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// The end time of the operation.  Will be NULL until we are done processing.
        /// </summary>
        public Nullable<DateTime> EndTime
        {
            get
            {
                if (_EndTime.HasValue)
                {
                    // Only the kind is changed, never the clock value; a null end time stays null
                    // and skips the check entirely.
                    if (_EndTime.Value.Kind == DateTimeKind.Unspecified) _EndTime = DateTime.SpecifyKind(_EndTime.Value, DateTimeKind.Utc);
                }
                return this._EndTime;
            }
            set
            {
                _EndTime = value;
                if (_EndTime.HasValue)
                {
                    // Same relabelling as the getter, applied at assignment so a stored value
                    // never keeps Unspecified kind.
                    if (_EndTime.Value.Kind == DateTimeKind.Unspecified) _EndTime = DateTime.SpecifyKind(_EndTime.Value, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// We don't save any details of the failures for the time being.  If it failed, it was a "success" therefore.
        /// </summary>
        public bool Success
        {
            // Success and FailureCode are stored independently; nothing here keeps them
            // consistent, so a reader should check both.
            get { return this._Success; }
            set { this._Success = value; }
        }

        /// <summary>
        /// The failure code if operation failed.  If operation is successfull, will be NULL.
        /// </summary>
        public Nullable<Int32> FailureCode
        {
            get { return this._FailureCode; }
            set { this._FailureCode = value; }
        }

        /// <summary>
        /// The ID of the job for this operation, if relevant.
        /// </summary>
        public Nullable<System.Guid> JobPublicId
        {
            get { return this._JobPublicId; }
            set { this._JobPublicId = value; }
        }

        /// <summary>
        /// The ID of the service executing the operation - HM, PSS, SO, etc...
        /// </summary>
        public Nullable<System.Guid> ServiceId
        {
            get { return this._ServiceId; }
            set { this._ServiceId = value; }
        }

        /// <summary>
        /// The ID of the session on which the operation is operating, if relevant.
        /// </summary>
        public Nullable<System.Guid> SessionPublicId
        {
            get { return this._SessionPublicId; }
            set { this._SessionPublicId = value; }
        }

        /// <summary>
        /// The ID of the stream on which the operation is operating, if relevant.
        /// </summary>
        public Nullable<System.Guid> StreamPublicId
        {
            get { return this._StreamPublicId; }
            set { this._StreamPublicId = value; }
        }

        /// <summary>
        /// The Duration of the resulting encode
        /// </summary>
        public Nullable<System.Double> TargetDuration
        {
            get { return this._TargetDuration; }
            set { this._TargetDuration = value; }
        }

        /// <summary>
        /// The target bitrate of the resulting encode
        /// </summary>
        public Nullable<int> TargetBitrate
        {
            get { return this._TargetBitrate; }
            set { this._TargetBitrate = value; }
        }

        /// <summary>
        /// The Machine name of the operations
        /// </summary>
        public String MachineName
        {
            get { return this._MachineName; }
            set { this._MachineName = value; }
        }

        /// <summary>
        /// The version of the job processed
        /// </summary>
        public String Version
        {
            get { return this._Version; }
            set { this._Version = value; }
        }

        /// <summary>
        /// The object that was downloaded from S3
        /// </summary>
        public String ObjectKey
        {
            get { return this._ObjectKey; }
            set { this._ObjectKey = value; }
        }

        /// <summary>
        /// The size of the object downloaded.  i.e. the individual part if multipart download
        /// </summary>
        public Nullable<long> SizeInBytes
        {
            get { return this._SizeInBytes; }
            set { this._SizeInBytes = value; }
        }


        /// <summary>
        /// Specifies how many times the specific download has failed.  This is so we can track
        /// how many re-download is required to get full download of video files.
        /// </summary>
        public Nullable<Int32> FailureCount
        {
            get { return this._FailureCount; }
            // Null means not recorded, which is distinct from zero failures.
            set { this._FailureCount = value; }
        }

        /// <summary>
        /// The maximum wait time (in milliseconds) incurred by any failed delivery attempt.  This is a stopgap
        /// solution for now, could impact performance of HM slightly if delivery wait time is very high - but
        /// this is rare case and will be replaced by general solution shortly.
        /// </summary>
        public Nullable<Int32> TimeFailedAttempts
        {
            // Value is in milliseconds as stated above; null means no value was recorded.
            get { return this._TimeFailedAttempts; }
            set { this._TimeFailedAttempts = value; }
        }

        /// <summary>
        /// The new content-store the operation is operating against.
        /// </summary>
        public Nullable<PreferredContentStoreType> ContentStoreType
        {
            get { return this._ContentStoreType; }
            set { this._ContentStoreType = value; }
        }

        /// <summary>
        /// Instance type indicates whether this is a spot or a on-demand instance.
        /// </summary>
        public Nullable<AwsInstanceType> InstanceType
        {
            get { return this._InstanceType; }
            set { this._InstanceType = value; }
        }

        /// <summary>
        /// Empty contract kept as a serialized member so new data can be attached to the record
        /// without changing its top-level members.
        /// </summary>
        [DataContract]
        public class OperationRecordExtendedProperties
        {
        }
    }
}
