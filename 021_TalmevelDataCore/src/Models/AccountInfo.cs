using System;
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Data contract for AccountInfo item.
    /// </summary>
	[DataContract]
	public class AccountInfo
	{
        /// <summary>
        /// ExtendedProperties object for this DataContract type.
        /// </summary>
        public AccountInfoExtendedProperties ExtendedProperties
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
        /// After deserialization this holds whatever the payload carried, possibly null.
        /// </summary>
        [DataMember]
        private AccountInfoExtendedProperties extendedProperties = new AccountInfoExtendedProperties();
		/// <summary>
		/// Same key name as the deployed account record, but this type carries the industry instead
		/// of secrets.
		/// </summary>
		[DataMember]
		private String _AccountId;
		/// <summary>
		/// Non-nullable enum; an unset industry serializes as the enum's zero member.
		/// </summary>
		[DataMember]
		private IndustryType _Industry;
		#endregion //Private Members


        /// <summary>
        /// DataContract for the properties of <see cref="AccountInfo"/> that it either
        /// does not contain or that the compiled binary currently cannot find.
        /// </summary>
        [DataContract]
        public class AccountInfoExtendedProperties
        {
	    }
	
		#region Public Properties
		
		public String AccountId
		{
			get { return _AccountId; }
			set { _AccountId = value; }
		}
		
		public IndustryType Industry
		{
			get { return _Industry; }
			set { _Industry = value; }
		}
		
		#endregion //Public Properties
	}
}
