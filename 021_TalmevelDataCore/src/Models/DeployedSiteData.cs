/*
 * Holds per-site counts for one account and site URL as a serializable data contract. The
 * properties are plain pass-throughs to private [DataMember] fields. The count fields are
 * non-nullable Int32, so a count that was never set or is absent from a payload reads as 0 rather
 * than null. Only Updated is nullable.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Data contract for SiteData item.
    /// </summary>
	[DataContract]
	public class DeployedSiteData
	{
        /// <summary>
        /// ExtendedProperties object for this DataContract type.
        /// </summary>
        public DeployedSiteDataExtendedProperties ExtendedProperties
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
        /// The initializer runs only on construction with new. Deserialization fills this field
        /// from the payload instead.
        /// </summary>
        [DataMember]
        private DeployedSiteDataExtendedProperties extendedProperties = new DeployedSiteDataExtendedProperties();
		[DataMember]
		private String _AccountId;
		[DataMember]
		private String _SiteUrl;
		/// <summary>
		/// These counts are never checked here. Negative values, or values that disagree with one
		/// another, are stored as given.
		/// </summary>
		[DataMember]
		private Int32 _UserAccounts;
		[DataMember]
		private Int32 _CreatorAccounts;
		[DataMember]
		private Int32 _RemoteRecorders;
		[DataMember]
		private Int32 _SessionCount;
		[DataMember]
		private Int32 _DeliveryCount;
		[DataMember]
		private Int32 _FolderCount;
		/// <summary>
		/// A null Updated means no update value has been recorded.
		/// </summary>
		[DataMember]
		private Double? _Updated;
		#endregion //Private Members


        /// <summary>
        /// DataContract for the properties of <see cref="DeployedSiteData"/> that it either
        /// does not contain or that the compiled binary currently cannot find.
        /// </summary>
        [DataContract]
        public class DeployedSiteDataExtendedProperties
        {
	    }
	
		#region Public Properties
		
		public String AccountId
		{
			get { return _AccountId; }
			set { _AccountId = value; }
		}
		
		public String SiteUrl
		{
			get { return _SiteUrl; }
			set { _SiteUrl = value; }
		}
		
		public Int32 UserAccounts
		{
			get { return _UserAccounts; }
			set { _UserAccounts = value; }
		}
		
		public Int32 CreatorAccounts
		{
			get { return _CreatorAccounts; }
			set { _CreatorAccounts = value; }
		}
		
		public Int32 RemoteRecorders
		{
			get { return _RemoteRecorders; }
			set { _RemoteRecorders = value; }
		}
		
		public Int32 SessionCount
		{
			get { return _SessionCount; }
			set { _SessionCount = value; }
		}
		
		public Int32 DeliveryCount
		{
			get { return _DeliveryCount; }
			set { _DeliveryCount = value; }
		}
		
		public Int32 FolderCount
		{
			get { return _FolderCount; }
			set { _FolderCount = value; }
		}
		
		public Double? Updated
		{
			get { return _Updated; }
			set { _Updated = value; }
		}
		
		#endregion //Public Properties
	}
}
