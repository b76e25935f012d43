/*
 * Holds one contract's record as a serializable data object. Every value lives in a private field
 * marked [DataMember], and each public property is a plain get/set pass-through with no checks,
 * conversion or defaults. The serializer reads and writes the fields, not the properties, so the
 * wire names are the underscored field names: renaming a field changes the serialized shape, while
 * renaming a property does not. Most values are nullable, so a missing count, time or rate stays
 * distinct from zero.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// [DataContract] makes serialization opt-in: only members carrying [DataMember] are written,
    /// so a new field added without the attribute is left out of every payload.
    /// </summary>
    [DataContract]
    public class Contract
    {
        /// <summary>
        /// Not nullable, so a contract whose type was never set still serializes the enum's zero
        /// value rather than omitting it.
        /// </summary>
        [DataMember]
        private ContractType _Type;

        /// <summary>
        /// Start and end are held as doubles in seconds. Either can be null independently of the
        /// other, and the class keeps no ordering rule between them.
        /// </summary>
        [DataMember]
        private double? _StartSeconds;

        [DataMember]
        private double? _EndSeconds;

        /// <summary>
        /// Read and written through InviteExpirationSeconds, so code and payloads use different
        /// names for this one value.
        /// </summary>
        [DataMember]
        private double? _TrialInviteExpirationSeconds;

        /// <summary>
        /// Read and written through TrialDurationDays with no conversion. For example, setting
        /// TrialDurationDays to 14 serializes this field as 14.
        /// </summary>
        [DataMember]
        private int? _TrialDurationSeconds;

        /// <summary>
        /// The ...Purchased counts are nullable ints, so an absent quantity (null) stays
        /// distinguishable from an explicit 0 both in memory and in the payload.
        /// </summary>
        [DataMember]
        private int? _ContentHoursPurchased;

        [DataMember]
        private int? _CaptionDollarsPurchased;

        [DataMember]
        private int? _RecorderLicensesPurchased;

        [DataMember]
        private int? _UnisonLicensesPurchased;

        [DataMember]
        private string _AccountId;

        [DataMember]
        private string _SalesForceId;

        [DataMember]
        private int? _POCsPurchased;

        /// <summary>
        /// Non-nullable like _Type, so it defaults to the enum's zero value when never assigned.
        /// </summary>
        [DataMember]
        private ContractSalesOpsStatus _SalesOpsStatus;

        [DataMember]
        private double? _InviteSentSeconds;

        [DataMember]
        private string _InviteSentTo;

        [DataMember]
        private int? _UserLicensesPurchased;

        [DataMember]
        private string _SiteUrl;

        [DataMember]
        private int? _ServerLicensesPurchased;

        /// <summary>
        /// Nullable enum: null means no level was given, which differs from the enum's zero value.
        /// </summary>
        [DataMember]
        private ServiceContractLevel? _ServiceContractLevel;

        /// <summary>
        /// Stored and serialized exactly as given; nothing in this class computes it from, or
        /// checks it against, the other fields.
        /// </summary>
        [DataMember]
        private string _Checksum;

        /// <summary>
        /// Costs and unit rates are binary doubles, so sums built from them can carry rounding
        /// error; for example, 0.1 + 0.2 is not exactly 0.3.
        /// </summary>
        [DataMember]
        private double? _ContractProcessingCost;

        [DataMember]
        private double? _ContractViewershipCost;

        [DataMember]
        private double? _ContractStorageCost;

        [DataMember]
        private double? _AbsoluteStorageCost;

        [DataMember]
        private double? _StoredHourUnitRate;

        [DataMember]
        private double? _RecordedHourUnitRate;

        [DataMember]
        private double? _ViewedHourUnitRate;

        /// <summary>
        /// Hour counts are whole numbers (int?), unlike the fractional double rates above them.
        /// </summary>
        [DataMember]
        private int? _CreatedHoursPurchased;

        [DataMember]
        private int? _StoredHoursPurchased;

        [DataMember]
        private int? _ArchivedHoursPurchased;

        [DataMember]
        private int? _PublicDeliveredHoursPurchased;

        [DataMember]
        private ContractBillingPlan? _BillingPlan;

        [DataMember]
        private double? _ArchivedHourUnitRate;

        /// <summary>
        /// Has [DataContract] and no members, so it serializes as an empty element. Any member
        /// added here needs [DataMember] to appear in payloads.
        /// </summary>
        [DataContract]
        public class ContractExtendedProperties
        {
        }

        /// <summary>
        /// The initializer runs only for objects built with new. DataContractSerializer creates
        /// instances without running initializers, so after deserialization this field holds
        /// whatever the payload carried.
        /// </summary>
        [DataMember]
        private ContractExtendedProperties extendedProperties = new ContractExtendedProperties();

        /// <summary>
        /// The setter accepts null and nothing replaces it with a fresh instance, so callers should
        /// not assume a non-null value here.
        /// </summary>
        public ContractExtendedProperties ExtendedProperties
        {
            get
            {
                return extendedProperties;
            }

            set
            {
                this.extendedProperties = value;
            }
        }

        public ContractType Type
        {
            get
            {
                return _Type;
            }

            set
            {
                this._Type = value;
            }
        }

        public double? StartSeconds
        {
            get
            {
                return _StartSeconds;
            }

            set
            {
                this._StartSeconds = value;
            }
        }

        public double? EndSeconds
        {
            get
            {
                return _EndSeconds;
            }

            set
            {
                this._EndSeconds = value;
            }
        }

        /// <summary>
        /// Maps to the _TrialInviteExpirationSeconds field; the property name drops the Trial
        /// prefix.
        /// </summary>
        public double? InviteExpirationSeconds
        {
            get
            {
                return _TrialInviteExpirationSeconds;
            }

            set
            {
                this._TrialInviteExpirationSeconds = value;
            }
        }

        /// <summary>
        /// Returns the stored number unchanged, so this property and _TrialDurationSeconds always
        /// hold the same value.
        /// </summary>
        public int? TrialDurationDays
        {
            get
            {
                return _TrialDurationSeconds;
            }

            set
            {
                this._TrialDurationSeconds = value;
            }
        }

        public int? ContentHoursPurchased
        {
            get
            {
                return _ContentHoursPurchased;
            }

            set
            {
                this._ContentHoursPurchased = value;
            }
        }

        public int? CaptionDollarsPurchased
        {
            get
            {
                return _CaptionDollarsPurchased;
            }

            set
            {
                this._CaptionDollarsPurchased = value;
            }
        }

        public int? RecorderLicensesPurchased
        {
            get
            {
                return _RecorderLicensesPurchased;
            }

            set
            {
                this._RecorderLicensesPurchased = value;
            }
        }

        public int? UnisonLicensesPurchased
        {
            get
            {
                return _UnisonLicensesPurchased;
            }

            set
            {
                this._UnisonLicensesPurchased = value;
            }
        }

        public string AccountId
        {
            get
            {
                return _AccountId;
            }

            set
            {
                this._AccountId = value;
            }
        }

        public string SalesForceId
        {
            get
            {
                return _SalesForceId;
            }

            set
            {
                this._SalesForceId = value;
            }
        }

        public int? POCsPurchased
        {
            get
            {
                return _POCsPurchased;
            }

            set
            {
                this._POCsPurchased = value;
            }
        }

        /// <summary>
        /// Enum-typed pass-through; any value, including one outside the enum's declared members,
        /// is stored as given.
        /// </summary>
        public ContractSalesOpsStatus SalesOpsStatus
        {
            get
            {
                return _SalesOpsStatus;
            }

            set
            {
                this._SalesOpsStatus = value;
            }
        }

        public double? InviteSentSeconds
        {
            get
            {
                return _InviteSentSeconds;
            }

            set
            {
                this._InviteSentSeconds = value;
            }
        }

        public string InviteSentTo
        {
            get
            {
                return _InviteSentTo;
            }

            set
            {
                this._InviteSentTo = value;
            }
        }

        public int? UserLicensesPurchased
        {
            get
            {
                return _UserLicensesPurchased;
            }

            set
            {
                this._UserLicensesPurchased = value;
            }
        }

        public string SiteUrl
        {
            get
            {
                return _SiteUrl;
            }

            set
            {
                this._SiteUrl = value;
            }
        }

        public int? ServerLicensesPurchased
        {
            get
            {
                return _ServerLicensesPurchased;
            }

            set
            {
                this._ServerLicensesPurchased = value;
            }
        }

        /// <summary>
        /// The property shares its name with its enum type, which C# allows. Inside this class, the
        /// bare name ServiceContractLevel in an expression can refer to either the property or the
        /// type.
        /// </summary>
        public ServiceContractLevel? ServiceContractLevel
        {
            get
            {
                return _ServiceContractLevel;
            }

            set
            {
                this._ServiceContractLevel = value;
            }
        }

        public string Checksum
        {
            get
            {
                return _Checksum;
            }

            set
            {
                this._Checksum = value;
            }
        }

        public double? ContractProcessingCost
        {
            get
            {
                return _ContractProcessingCost;
            }

            set
            {
                this._ContractProcessingCost = value;
            }
        }

        public double? ContractViewershipCost
        {
            get
            {
                return _ContractViewershipCost;
            }

            set
            {
                this._ContractViewershipCost = value;
            }
        }

        public double? ContractStorageCost
        {
            get
            {
                return _ContractStorageCost;
            }

            set
            {
                this._ContractStorageCost = value;
            }
        }

        public double? AbsoluteStorageCost
        {
            get
            {
                return _AbsoluteStorageCost;
            }

            set
            {
                this._AbsoluteStorageCost = value;
            }
        }

        public double? StoredHourUnitRate
        {
            get
            {
                return _StoredHourUnitRate;
            }

            set
            {
                this._StoredHourUnitRate = value;
            }
        }

        public double? RecordedHourUnitRate
        {
            get
            {
                return _RecordedHourUnitRate;
            }

            set
            {
                this._RecordedHourUnitRate = value;
            }
        }

        public double? ViewedHourUnitRate
        {
            get
            {
                return _ViewedHourUnitRate;
            }

            set
            {
                this._ViewedHourUnitRate = value;
            }
        }

        public int? CreatedHoursPurchased
        {
            get
            {
                return _CreatedHoursPurchased;
            }

            set
            {
                this._CreatedHoursPurchased = value;
            }
        }

        public int? StoredHoursPurchased
        {
            get
            {
                return _StoredHoursPurchased;
            }

            set
            {
                this._StoredHoursPurchased = value;
            }
        }

        public int? ArchivedHoursPurchased
        {
            get
            {
                return _ArchivedHoursPurchased;
            }

            set
            {
                this._ArchivedHoursPurchased = value;
            }
        }

        public int? PublicDeliveredHoursPurchased
        {
            get
            {
                return _PublicDeliveredHoursPurchased;
            }

            set
            {
                this._PublicDeliveredHoursPurchased = value;
            }
        }

        /// <summary>
        /// Nullable, so a contract may carry no billing plan at all; readers must handle null
        /// before comparing against enum members.
        /// </summary>
        public ContractBillingPlan? BillingPlan
        {
            get
            {
                return _BillingPlan;
            }

            set
            {
                this._BillingPlan = value;
            }
        }

        /// <summary>
        /// Sits with the other unit rates as a nullable double; null means no rate was supplied,
        /// not a rate of zero.
        /// </summary>
        public double? ArchivedHourUnitRate
        {
            get
            {
                return _ArchivedHourUnitRate;
            }

            set
            {
                this._ArchivedHourUnitRate = value;
            }
        }
    }
}
