namespace Talmevel.Data.Core.Models
{
	using System;
	using System.Runtime.Serialization;
	using Talmevel.Common;

	/// <summary>
	/// Row of the SessionGroupExternalMapping table.
	/// </summary>
	[DataContract]
	public class SessionGroupExternalMapping
	{

		public SessionGroupExternalMapping(){}

		[DataContract]
		public class SessionGroupExternalMappingExtendedProperties
		{

			public SessionGroupExternalMappingExtendedProperties(){}

		}

		public SessionGroupExternalMappingExtendedProperties ExtendedProperties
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
		private SessionGroupExternalMappingExtendedProperties extendedProperties = new SessionGroupExternalMappingExtendedProperties();

		[DataMember]
		private ExternalContextMappingType _ExternalContextType;

		/// <summary>
		/// The ExternalContextType of the row.
		/// <remarks>
		/// The session group maps ExternalContextTypes to ExternalContexts, if it is Canvas, then the ExternalContext's 'context_type' field is 'CourseID'.
		/// Directly corresponds to the SessionGroupExternalMapping database table.
		/// </remarks>
		/// </summary>
		public ExternalContextMappingType ExternalContextType
		{
			get
			{
				return this._ExternalContextType;
			}
			set
			{
				this._ExternalContextType = value;
			}
		}

		/// <summary>
		/// Three states: true, false and null. Null must not be read as false, because it means
		/// every mapping must be checked.
		/// </summary>
		[DataMember]
		private Nullable<bool> _IsV2Copy;

		/// <summary>
		/// The IsV2Copy of the row.
		/// <remarks>
		/// Used to identify if a session group has had its enrollments 'migrated'
		/// If this field is null, then all mappings must be visited to check if there are unmigrated enrollments
		/// Directly corresponds to the SessionGroupExternalMapping database table.
		/// </remarks>
		/// </summary>
		public Nullable<bool> IsV2Copy
		{
			get
			{
				return this._IsV2Copy;
			}
			set
			{
				this._IsV2Copy = value;
			}
		}

		/// <summary>
		/// Non-nullable, so it is false when not set.
		/// </summary>
		[DataMember]
		private bool _IsMultiKey;

		/// <summary>
		/// The IsMultiKey of the row.
		/// <remarks>
		/// Used to specify whether a folder can have multiple different lti providers enabled.
		/// Directly corresponds to the SessionGroupExternalMapping database table.
		/// </remarks>
		/// </summary>
		public bool IsMultiKey
		{
			get
			{
				return this._IsMultiKey;
			}
			set
			{
				this._IsMultiKey = value;
			}
		}

	}
}
