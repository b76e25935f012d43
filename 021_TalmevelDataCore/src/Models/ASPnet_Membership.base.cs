/*
 * Holds one membership record as a data contract: password, format and salt, a mobile PIN, email,
 * a question and answer, approval and lockout flags, activity dates, failed-attempt counters with
 * their window starts, and an optional affiliation id. The serializer reads and writes the private
 * fields, which carry the DataMember attributes, so the properties matter only to code. Most
 * properties pass values through unchecked. Each DateTime property re-tags a value of Kind
 * Unspecified as Utc on set and again on get, so no read through a property returns Unspecified.
 */
namespace Talmevel.Data.Core.Models
{

	/// <summary>
	/// The attributes sit on fields, not properties, so the serialized member names are the field
	/// names with the underscore. Renaming a field changes the serialized shape even when the
	/// property name stays the same.
	/// </summary>
	[System.Runtime.Serialization.DataContract]
	public class ASPnet_Membership {

		[System.Runtime.Serialization.DataMember]
		private string _Password;

		[System.Runtime.Serialization.DataMember]
		private int _PasswordFormat = ((int)(0));

		[System.Runtime.Serialization.DataMember]
		private string _PasswordSalt;

		[System.Runtime.Serialization.DataMember]
		private string _MobilePIN;

		[System.Runtime.Serialization.DataMember]
		private string _Email;

		[System.Runtime.Serialization.DataMember]
		private string _PasswordQuestion;

		[System.Runtime.Serialization.DataMember]
		private string _PasswordAnswer;

		[System.Runtime.Serialization.DataMember]
		private bool _IsApproved;

		[System.Runtime.Serialization.DataMember]
		private bool _IsLockedOut = ((bool)(false));

		/// <summary>
		/// A DateTime field left unassigned holds DateTime.MinValue with Kind Unspecified, so the
		/// first read through CreateDate returns MinValue tagged Utc.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private System.DateTime _CreateDate;

		[System.Runtime.Serialization.DataMember]
		private System.DateTime _LastLoginDate;

		[System.Runtime.Serialization.DataMember]
		private System.DateTime _LastPasswordChangedDate;

		[System.Runtime.Serialization.DataMember]
		private System.DateTime _LastLockoutDate;

		/// <summary>
		/// Both counters are plain ints with no bound checks, and nothing in this class increments
		/// or resets them.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private int _FailedPasswordAttemptCount = ((int)(0));

		[System.Runtime.Serialization.DataMember]
		private System.DateTime _FailedPasswordAttemptWindowStart;

		[System.Runtime.Serialization.DataMember]
		private int _FailedPasswordAnswerAttemptCount = ((int)(0));

		[System.Runtime.Serialization.DataMember]
		private System.DateTime _FailedPasswordAnswerAttemptWindowStart;

		/// <summary>
		/// Null means no affiliation id is recorded; this field has no non-null default.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private System.Nullable<int> _AffiliationId;

		/// <summary>
		/// The initializer makes ExtendedProperties non-null on a newly constructed object. The
		/// setter has no null check, so it can still be cleared.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		private ASPnet_Membership.ASPnet_MembershipExtendedProperties extendedProperties = new ASPnet_Membership.ASPnet_MembershipExtendedProperties();

		public ASPnet_Membership.ASPnet_MembershipExtendedProperties ExtendedProperties { 
			get {
				return this.extendedProperties;
			}
			set {
				this.extendedProperties = value;
			}
		}

		public string Password { 
			get {
				return this._Password;
			}
			set {
				this._Password = value;
			}
		}

		public int PasswordFormat { 
			get {
				return this._PasswordFormat;
			}
			set {
				this._PasswordFormat = value;
			}
		}

		public string PasswordSalt { 
			get {
				return this._PasswordSalt;
			}
			set {
				this._PasswordSalt = value;
			}
		}

		public string MobilePIN { 
			get {
				return this._MobilePIN;
			}
			set {
				this._MobilePIN = value;
			}
		}

		public string Email { 
			get {
				return this._Email;
			}
			set {
				this._Email = value;
			}
		}

		public string PasswordQuestion { 
			get {
				return this._PasswordQuestion;
			}
			set {
				this._PasswordQuestion = value;
			}
		}

		public string PasswordAnswer { 
			get {
				return this._PasswordAnswer;
			}
			set {
				this._PasswordAnswer = value;
			}
		}

		public bool IsApproved { 
			get {
				return this._IsApproved;
			}
			set {
				this._IsApproved = value;
			}
		}

		public bool IsLockedOut { 
			get {
				return this._IsLockedOut;
			}
			set {
				this._IsLockedOut = value;
			}
		}

		/// <summary>
		/// SpecifyKind only relabels the value, with no hour shift: ticks T with Kind Unspecified
		/// becomes ticks T with Kind Utc. Values already Local or Utc are kept as given, so a Local
		/// time stays Local and is not converted.
		/// </summary>
		public System.DateTime CreateDate { 
			get {
				// The getter repeats the check because the serializer writes the field directly,
				// bypassing the setter. The first read then writes the re-tagged value back into
				// the field.
				if ((this._CreateDate.Kind == System.DateTimeKind.Unspecified)) {
					this._CreateDate = System.DateTime.SpecifyKind(this._CreateDate, System.DateTimeKind.Utc);
				}
				return this._CreateDate;
			}
			set {
				this._CreateDate = value;
				if ((this._CreateDate.Kind == System.DateTimeKind.Unspecified)) {
					this._CreateDate = System.DateTime.SpecifyKind(this._CreateDate, System.DateTimeKind.Utc);
				}
			}
		}

		public System.DateTime LastLoginDate { 
			get {
				if ((this._LastLoginDate.Kind == System.DateTimeKind.Unspecified)) {
					this._LastLoginDate = System.DateTime.SpecifyKind(this._LastLoginDate, System.DateTimeKind.Utc);
				}
				return this._LastLoginDate;
			}
			set {
				this._LastLoginDate = value;
				if ((this._LastLoginDate.Kind == System.DateTimeKind.Unspecified)) {
					this._LastLoginDate = System.DateTime.SpecifyKind(this._LastLoginDate, System.DateTimeKind.Utc);
				}
			}
		}

		public System.DateTime LastPasswordChangedDate { 
			get {
				if ((this._LastPasswordChangedDate.Kind == System.DateTimeKind.Unspecified)) {
					this._LastPasswordChangedDate = System.DateTime.SpecifyKind(this._LastPasswordChangedDate, System.DateTimeKind.Utc);
				}
				return this._LastPasswordChangedDate;
			}
			set {
				this._LastPasswordChangedDate = value;
				if ((this._LastPasswordChangedDate.Kind == System.DateTimeKind.Unspecified)) {
					this._LastPasswordChangedDate = System.DateTime.SpecifyKind(this._LastPasswordChangedDate, System.DateTimeKind.Utc);
				}
			}
		}

		public System.DateTime LastLockoutDate { 
			get {
				if ((this._LastLockoutDate.Kind == System.DateTimeKind.Unspecified)) {
					this._LastLockoutDate = System.DateTime.SpecifyKind(this._LastLockoutDate, System.DateTimeKind.Utc);
				}
				return this._LastLockoutDate;
			}
			set {
				this._LastLockoutDate = value;
				if ((this._LastLockoutDate.Kind == System.DateTimeKind.Unspecified)) {
					this._LastLockoutDate = System.DateTime.SpecifyKind(this._LastLockoutDate, System.DateTimeKind.Utc);
				}
			}
		}

		public int FailedPasswordAttemptCount { 
			get {
				return this._FailedPasswordAttemptCount;
			}
			set {
				this._FailedPasswordAttemptCount = value;
			}
		}

		/// <summary>
		/// Follows the same Unspecified-to-Utc rule as CreateDate. This start time and the count
		/// above it are separate fields, and nothing here keeps them in step.
		/// </summary>
		public System.DateTime FailedPasswordAttemptWindowStart { 
			get {
				if ((this._FailedPasswordAttemptWindowStart.Kind == System.DateTimeKind.Unspecified)) {
					this._FailedPasswordAttemptWindowStart = System.DateTime.SpecifyKind(this._FailedPasswordAttemptWindowStart, System.DateTimeKind.Utc);
				}
				return this._FailedPasswordAttemptWindowStart;
			}
			set {
				this._FailedPasswordAttemptWindowStart = value;
				if ((this._FailedPasswordAttemptWindowStart.Kind == System.DateTimeKind.Unspecified)) {
					this._FailedPasswordAttemptWindowStart = System.DateTime.SpecifyKind(this._FailedPasswordAttemptWindowStart, System.DateTimeKind.Utc);
				}
			}
		}

		public int FailedPasswordAnswerAttemptCount { 
			get {
				return this._FailedPasswordAnswerAttemptCount;
			}
			set {
				this._FailedPasswordAnswerAttemptCount = value;
			}
		}

		public System.DateTime FailedPasswordAnswerAttemptWindowStart { 
			get {
				if ((this._FailedPasswordAnswerAttemptWindowStart.Kind == System.DateTimeKind.Unspecified)) {
					this._FailedPasswordAnswerAttemptWindowStart = System.DateTime.SpecifyKind(this._FailedPasswordAnswerAttemptWindowStart, System.DateTimeKind.Utc);
				}
				return this._FailedPasswordAnswerAttemptWindowStart;
			}
			set {
				this._FailedPasswordAnswerAttemptWindowStart = value;
				if ((this._FailedPasswordAnswerAttemptWindowStart.Kind == System.DateTimeKind.Unspecified)) {
					this._FailedPasswordAnswerAttemptWindowStart = System.DateTime.SpecifyKind(this._FailedPasswordAnswerAttemptWindowStart, System.DateTimeKind.Utc);
				}
			}
		}

		public System.Nullable<int> AffiliationId { 
			get {
				return this._AffiliationId;
			}
			set {
				this._AffiliationId = value;
			}
		}
		#region "ASPnet_MembershipExtendedProperties"
		/// <summary>
		/// Declares no members, so it serializes as an empty element; in this class it is used only
		/// as the type of ExtendedProperties.
		/// </summary>
		[System.Runtime.Serialization.DataContract()]
		public class ASPnet_MembershipExtendedProperties {
			}
		#endregion
	}
}
