/*
 * Receives one report row per delivery: identifiers, lifecycle state, view and stream times,
 * availability window ends, rule violation and execution dates, approval user, rule group,
 * duration, recorder type and a scheduled flag. Each value sits in a private [DataMember] field
 * declared just above its pass-through property, so the serialized contract is the set of fields,
 * not the properties. Most members are nullable, so a missing source value can be held as null
 * instead of a default. DeliveryID, DeliveryPublicID, RetentionPolicyRuleGroupId and
 * WasScheduledRecording are non-nullable and fall back to their defaults. No property validates or
 * converts its value.
 */
using Talmevel.Shared;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Class to map from the value returned by the GetSessionsForRetentionPolicyReport stored procedure
    /// </summary>
    [DataContract]
    public class RetentionPolicyReportData
    {

        // extended properties
        [DataMember]
        private RetentionPolicyReportDataExtendedProperties extendedProperties =
            new RetentionPolicyReportDataExtendedProperties();

        /// <summary>
        /// Set by the initializer only on construction with new; deserialization skips
        /// initializers, so afterwards this holds what the payload carried.
        /// </summary>
        public RetentionPolicyReportDataExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        [DataMember]
        private int _DeliveryID;

        public int DeliveryID
        {
            get { return _DeliveryID; }
            set { _DeliveryID = value; }
        }

        [DataMember]
        private Guid _DeliveryPublicID;

        public Guid DeliveryPublicID
        {
            get { return _DeliveryPublicID; }
            set { _DeliveryPublicID = value; }
        }

        [DataMember]
        private LifeCycleState _LifeCycleState;

        /// <summary>
        /// The property shares its name with its type, so inside this class the bare name
        /// LifeCycleState refers to the property, while declarations still resolve it as the type.
        /// </summary>
        public LifeCycleState LifeCycleState
        {
            get { return _LifeCycleState; }
            set { _LifeCycleState = value; }
        }

        [DataMember]
        private DateTime? _DateLastViewed;

        /// <summary>
        /// Unlike the DateTime properties in DeliveredQuotaData and Oauth2_GetTokensResult, these
        /// DateTime? values keep whatever Kind they arrive with; no UTC relabelling happens here.
        /// </summary>
        public DateTime? DateLastViewed
        {
            get { return _DateLastViewed; }
            set { _DateLastViewed = value; }
        }

        [DataMember]
        private double? _SessionStartTime;

        /// <summary>
        /// SessionStartTime and SessionCreationTime are doubles, not DateTime values, and pass
        /// through unchanged; nothing here converts them.
        /// </summary>
        public double? SessionStartTime
        {
            get { return _SessionStartTime; }
            set { _SessionStartTime = value; }
        }

        [DataMember]
        private double? _SessionCreationTime;

        public double? SessionCreationTime
        {
            get { return _SessionCreationTime; }
            set { _SessionCreationTime = value; }
        }

        [DataMember]
        private DateTime? _LifeCycleStateChangeDate;

        public DateTime? LifeCycleStateChangeDate
        {
            get { return _LifeCycleStateChangeDate; }
            set { _LifeCycleStateChangeDate = value; }
        }

        [DataMember]
        private DateTimeOffset? _LastEditorPublishTime;

        /// <summary>
        /// DateTimeOffset? carries its offset with the value, so unlike the DateTime? members these
        /// need no Kind handling.
        /// </summary>
        public DateTimeOffset? LastEditorPublishTime
        {
            get { return _LastEditorPublishTime; }
            set { _LastEditorPublishTime = value; }
        }

        [DataMember]
        private double? _LatestStreamTime;

        public double? LatestStreamTime
        {
            get { return _LatestStreamTime; }
            set { _LatestStreamTime = value; }
        }

        [DataMember]
        private DateTimeOffset? _AvailabilityWindowEnd;

        /// <summary>
        /// AvailabilityWindowEnd and FolderAvailabilityWindowEnd are kept as separate members; this
        /// class never combines them, so any choice between the two is left to the reader.
        /// </summary>
        public DateTimeOffset? AvailabilityWindowEnd
        {
            get { return _AvailabilityWindowEnd; }
            set { _AvailabilityWindowEnd = value; }
        }

        [DataMember]
        private DateTimeOffset? _FolderAvailabilityWindowEnd;

        public DateTimeOffset? FolderAvailabilityWindowEnd
        {
            get { return _FolderAvailabilityWindowEnd; }
            set { _FolderAvailabilityWindowEnd = value; }
        }

        [DataMember]
        private DateTime? _RuleViolationDate;

        public DateTime? RuleViolationDate
        {
            get { return _RuleViolationDate; }
            set { _RuleViolationDate = value; }
        }

        [DataMember]
        private DateTime? _RetentionMinimumExecutionDate;

        public DateTime? RetentionMinimumExecutionDate
        {
            get { return _RetentionMinimumExecutionDate; }
            set { _RetentionMinimumExecutionDate = value; }
        }

        [DataMember]
        private long? _ViolatedRuleId;

        /// <summary>
        /// Nullable long that stays null when the source has no value; the getter returns it as is.
        /// </summary>
        public long? ViolatedRuleId
        {
            get { return _ViolatedRuleId; }
            set { _ViolatedRuleId = value; }
        }

        [DataMember]
        private Guid? _RetentionApprovalUserId;

        public Guid? RetentionApprovalUserId
        {
            get { return _RetentionApprovalUserId; }
            set { _RetentionApprovalUserId = value; }
        }

        [DataMember]
        private long _RetentionPolicyRuleGroupId;

        /// <summary>
        /// Non-nullable, so if the member is absent from a payload the field stays 0 rather than
        /// null.
        /// </summary>
        public long RetentionPolicyRuleGroupId
        {
            get { return _RetentionPolicyRuleGroupId; }
            set { _RetentionPolicyRuleGroupId = value; }
        }

        [DataMember]
        private double? _Duration;

        public double? Duration
        {
            get { return _Duration; }
            set { _Duration = value; }
        }

        [DataMember]
        private RecorderType? _RecorderType;

        /// <summary>
        /// Named like its type, as with LifeCycleState; the ? suffix makes the stored value
        /// nullable, so null means no recorder type was supplied.
        /// </summary>
        public RecorderType? RecorderType
        {
            get { return _RecorderType; }
            set { _RecorderType = value; }
        }

        [DataMember]
        private bool _WasScheduledRecording;

        /// <summary>
        /// Plain bool: false by default and when absent from a payload.
        /// </summary>
        public bool WasScheduledRecording
        {
            get { return _WasScheduledRecording; }
            set { _WasScheduledRecording = value; }
        }

        /// <summary>
        /// Container for class to hold extended proterties not part of the contract. Do not use unless you are extending this class.
        /// </summary>

        [DataContract]
        public class RetentionPolicyReportDataExtendedProperties
        {

        }
    }
}
