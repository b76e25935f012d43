using System;
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Data contract for AccountInfo item.
    /// </summary>
	[DataContract]
	public class DeployedAccountInfo
	{
        /// <summary>
        /// ExtendedProperties object for this DataContract type.
        /// </summary>
        public DeployedAccountInfoExtendedProperties ExtendedProperties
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
        /// Initialized inline, but DataContractSerializer skips field initializers on
        /// deserialization, so after a round trip this is whatever the payload held, possibly null.
        /// </summary>
        [DataMember]
        private DeployedAccountInfoExtendedProperties extendedProperties = new DeployedAccountInfoExtendedProperties();
		[DataMember]
		private String _AccountId;
		/// <summary>
		/// Stored and serialized as plain text like every other member here.
		/// </summary>
		[DataMember]
		private String _SharedSecret;
		/// <summary>
		/// A single string; any list structure of addresses lives in its contents, not in the type.
		/// </summary>
		[DataMember]
		private String _POCEmailAddresses;
		#endregion //Private Members


        /// <summary>
        /// DataContract for the properties of <see cref="DeployedAccountInfo"/> that it either
        /// does not contain or that the compiled binary currently cannot find.
        /// </summary>
        [DataContract]
        public class DeployedAccountInfoExtendedProperties
        {
	    }
	
		#region Public Properties
		
		public String AccountId
		{
			get { return _AccountId; }
			set { _AccountId = value; }
		}
		
		public String SharedSecret
		{
			get { return _SharedSecret; }
			set { _SharedSecret = value; }
		}
		
		public String POCEmailAddresses
		{
			get { return _POCEmailAddresses; }
			set { _POCEmailAddresses = value; }
		}
		
		#endregion //Public Properties
	}
}
