/*
 * Holds one deployed contract record for data-contract serialization. Every value lives in a
 * private field marked [DataMember], and each public property reads or writes its field directly,
 * with no checks or conversion. Because the serialized members are the fields, the names on the
 * wire come from the field names (such as _TrialDurationSeconds), not from the property names.
 * Nullable fields let a value that is missing or not yet known stay null instead of zero. The
 * nested ExtendedProperties contract has no members of its own and is serialized as one more
 * member.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Data contract for contractType item.
    /// </summary>
	[DataContract]
	public class DeployedContract
	{
        /// <summary>
        /// ExtendedProperties object for this DataContract type.
        /// </summary>
        public DeployedContractExtendedProperties ExtendedProperties
        {
	        get
	        {
		        return extendedProperties;
	        }
	        set
	        {
		        extendedProperties = value;
	        }
        }

		#region Private Members
        /// <summary>
        /// The initializer makes ExtendedProperties non-null for objects created with new.
        /// DataContractSerializer does not run field initializers when it deserializes, so after
        /// reading, this field holds whatever the payload carried. The setter also accepts null.
        /// </summary>
        [DataMember]
        private DeployedContractExtendedProperties extendedProperties = new DeployedContractExtendedProperties();
		[DataMember]
		private String _SalesForceId;
		[DataMember]
		private ContractType _Type;
		[DataMember]
		private String _SiteUrl;
		/// <summary>
		/// The start, end, invite and trial values are kept exactly as given, and null means not
		/// set. Nothing here checks that the start comes before the end.
		/// </summary>
		[DataMember]
		private Double? _StartSeconds;
		[DataMember]
		private Double? _EndSeconds;
		[DataMember]
		private Double? _TrialInviteExpirationSeconds;
		[DataMember]
		private Int32? _TrialDurationSeconds;
		[DataMember]
		private Int32? _ContentHoursPurchased;
		[DataMember]
		private Int32? _RecorderLicensesPurchased;
		[DataMember]
		private Int32? _UnisonLicensesPurchased;
		[DataMember]
		private Int32? _UserLicensesPurchased;
		[DataMember]
		private Int32? _ServerLicensesPurchased;
		[DataMember]
		private Int32? _POCsPurchased;
		[DataMember]
		private ContractSalesOpsStatus _SalesOpsStatus;
		[DataMember]
		private Double? _InviteSentSeconds;
		[DataMember]
		private String _InviteSentTo;
		[DataMember]
		private ServiceContractLevel? _ServiceContractLevel;
		/// <summary>
		/// The checksum is stored as given. Nothing in this class computes it or compares it with
		/// the other fields.
		/// </summary>
		[DataMember]
		private String _Checksum;
		#endregion //Private Members


        /// <summary>
        /// DataContract for the properties of <see cref="DeployedContract"/> that it either
        /// does not contain or that the compiled binary currently cannot find.
        /// </summary>
        [DataContract]
        public class DeployedContractExtendedProperties
        {
	    }
	
		#region Public Properties
		
		public String SalesForceId
		{
			get { return _SalesForceId; }
			set { _SalesForceId = value; }
		}
		
		public ContractType Type
		{
			get { return _Type; }
			set { _Type = value; }
		}
		
		public String SiteUrl
		{
			get { return _SiteUrl; }
			set { _SiteUrl = value; }
		}
		
		public Double? StartSeconds
		{
			get { return _StartSeconds; }
			set { _StartSeconds = value; }
		}
		
		public Double? EndSeconds
		{
			get { return _EndSeconds; }
			set { _EndSeconds = value; }
		}
		
		/// <summary>
		/// This property is backed by _TrialInviteExpirationSeconds. Renaming the property leaves
		/// the serialized name unchanged, but renaming the field changes it.
		/// </summary>
		public Double? InviteExpirationSeconds
		{
			get { return _TrialInviteExpirationSeconds; }
			set { _TrialInviteExpirationSeconds = value; }
		}
		
		/// <summary>
		/// TrialDurationDays reads and writes the field _TrialDurationSeconds, and that field name
		/// is what gets serialized. No unit conversion happens between the property and the field.
		/// </summary>
		public Int32? TrialDurationDays
		{
			get { return _TrialDurationSeconds; }
			set { _TrialDurationSeconds = value; }
		}
		
		public Int32? ContentHoursPurchased
		{
			get { return _ContentHoursPurchased; }
			set { _ContentHoursPurchased = value; }
		}
		
		public Int32? RecorderLicensesPurchased
		{
			get { return _RecorderLicensesPurchased; }
			set { _RecorderLicensesPurchased = value; }
		}
		
		public Int32? UnisonLicensesPurchased
		{
			get { return _UnisonLicensesPurchased; }
			set { _UnisonLicensesPurchased = value; }
		}
		
		public Int32? UserLicensesPurchased
		{
			get { return _UserLicensesPurchased; }
			set { _UserLicensesPurchased = value; }
		}
		
		public Int32? ServerLicensesPurchased
		{
			get { return _ServerLicensesPurchased; }
			set { _ServerLicensesPurchased = value; }
		}
		
		public Int32? POCsPurchased
		{
			get { return _POCsPurchased; }
			set { _POCsPurchased = value; }
		}
		
		public ContractSalesOpsStatus SalesOpsStatus
		{
			get { return _SalesOpsStatus; }
			set { _SalesOpsStatus = value; }
		}
		
		public Double? InviteSentSeconds
		{
			get { return _InviteSentSeconds; }
			set { _InviteSentSeconds = value; }
		}
		
		public String InviteSentTo
		{
			get { return _InviteSentTo; }
			set { _InviteSentTo = value; }
		}
		
		public ServiceContractLevel? ServiceContractLevel
		{
			get { return _ServiceContractLevel; }
			set { _ServiceContractLevel = value; }
		}
		
		public String Checksum
		{
			get { return _Checksum; }
			set { _Checksum = value; }
		}
		
		#endregion //Public Properties
	}
}
