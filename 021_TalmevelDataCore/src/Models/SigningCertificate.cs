namespace Talmevel.Data.Core.Models
{
	using System.Runtime.Serialization;
	using Talmevel.Common;

	/// <summary>
	/// Row of the SigningCertificate table, holding a certificate's subject name and thumbprint as
	/// strings.
	/// </summary>
	[DataContract]
	public class SigningCertificate
	{

		public SigningCertificate(){}

		[DataContract]
		public class SigningCertificateExtendedProperties
		{

			public SigningCertificateExtendedProperties(){}

		}

		public SigningCertificateExtendedProperties ExtendedProperties
		{
			get
			{
				return this.extendedProperties;
			}
			set
			{
				this.extendedProperties = value;
			}
		}

		/// <summary>
		/// This is null after deserialization if the payload omits it.
		/// </summary>
		[DataMember]
		private SigningCertificateExtendedProperties extendedProperties = new SigningCertificateExtendedProperties();

		[DataMember]
		private string _SubjectName;

		/// <summary>
		/// The SubjectName of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the SigningCertificate database table.
		/// </remarks>
		public string SubjectName
		{
			get
			{
				return this._SubjectName;
			}
			set
			{
				this._SubjectName = value;
			}
		}

		/// <summary>
		/// Stored as given. No format or case normalization is applied.
		/// </summary>
		[DataMember]
		private string _Thumbprint;

		/// <summary>
		/// The Thumbprint of the row.
		/// </summary>
		/// <remarks>
		/// Directly corresponds to the SigningCertificate database table.
		/// </remarks>
		public string Thumbprint
		{
			get
			{
				return this._Thumbprint;
			}
			set
			{
				this._Thumbprint = value;
			}
		}

	}
}
