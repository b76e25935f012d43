/*
 * Describes one recorder client as a serializable data contract. The public properties use
 * lower-camel names such as recorderType and machineID, while the serialized members are the
 * Pascal-case private fields behind them. Renaming a property therefore does not change the wire
 * format, but renaming a field does. Each accessor only reads or writes its field.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Data contract for RecorderInfo item.
    /// </summary>
	[DataContract]
	public class RecorderInfo
	{
        /// <summary>
        /// ExtendedProperties object for this DataContract type.
        /// </summary>
        public RecorderInfoExtendedProperties ExtendedProperties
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
        [DataMember]
        private RecorderInfoExtendedProperties extendedProperties = new RecorderInfoExtendedProperties();
		/// <summary>
		/// The recorder type comes from Talmevel.Shared and is non-nullable, so it always holds a
		/// value.
		/// </summary>
		[DataMember]
		private Talmevel.Shared.RecorderType _RecorderType;
		[DataMember]
		private String _MachineID;
		[DataMember]
		private String _IPAddress;
		[DataMember]
		private String _ClientBuildVersion;
		[DataMember]
		private String _ClientAppsVersion;
		[DataMember]
		private String _OSVersion;
		/// <summary>
		/// _clientName starts with a lower-case letter, unlike the fields above it. That exact
		/// spelling is its serialized name.
		/// </summary>
		[DataMember]
		private String _clientName;
		[DataMember]
		private Int32? _userAgentId;
		#endregion //Private Members


        /// <summary>
        /// DataContract for the properties of <see cref="RecorderInfo"/> that it either
        /// does not contain or that the compiled binary currently cannot find.
        /// </summary>
        [DataContract]
        public class RecorderInfoExtendedProperties
        {
	    }
	
		#region Public Properties
		
		/// <summary>
		/// The properties are lower-camel while the fields are Pascal-case. Code that looks members
		/// up by name has to use the property names, whereas serialized data uses the field names.
		/// </summary>
		public Talmevel.Shared.RecorderType recorderType
		{
			get { return _RecorderType; }
			set { _RecorderType = value; }
		}
		
		public String machineID
		{
			get { return _MachineID; }
			set { _MachineID = value; }
		}
		
		public String ipAddress
		{
			get { return _IPAddress; }
			set { _IPAddress = value; }
		}
		
		public String clientBuildVersion
		{
			get { return _ClientBuildVersion; }
			set { _ClientBuildVersion = value; }
		}
		
		public String clientAppsVersion
		{
			get { return _ClientAppsVersion; }
			set { _ClientAppsVersion = value; }
		}
		
		public String osVersion
		{
			get { return _OSVersion; }
			set { _OSVersion = value; }
		}
		
		public String clientName
		{
			get { return _clientName; }
			set { _clientName = value; }
		}
		
		public Int32? userAgentId
		{
			get { return _userAgentId; }
			set { _userAgentId = value; }
		}
		
		#endregion //Public Properties
	}
}
