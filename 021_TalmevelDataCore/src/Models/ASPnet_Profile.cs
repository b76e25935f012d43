/*
 * Holds one profile record as a serializable data contract: a string of property names, a string
 * of values, a last-updated time, and an empty partial holder for extra members. Only the private
 * fields carry [DataMember], so they and their field names define what DataContractSerializer
 * writes and reads, not the properties.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
	[DataContract()]
	public partial class ASPnet_Profile
	{
		public ASPnet_Profile()
		{
		}

		[DataContract()]
		public partial class ASPnet_ProfileExtendedProperties{
		}
[DataMember()]
		private System.String _PropertyNames;
[DataMember()]
		private System.String _PropertyValuesString;
[DataMember()]
		private System.DateTime _LastUpdatedDate;
		public ASPnet_Profile.ASPnet_ProfileExtendedProperties ExtendedProperties {
			get { return extendedProperties; }
			set { extendedProperties = value; }
		}

		public System.String PropertyNames
		{
			get
			{
				return _PropertyNames;
			}
			set
			{
				
				_PropertyNames = value;
			}
		}
		
		public System.String PropertyValuesString
		{
			get
			{
				return _PropertyValuesString;
			}
			set
			{
				
				_PropertyValuesString = value;
			}
		}
		
		public System.DateTime LastUpdatedDate
		{
			get
			{
				
				// DataContractSerializer fills fields directly and skips the setter, so the getter
				// also relabels an Unspecified kind as Utc and stores the result back. The ticks
				// are kept: 08:30 stays 08:30, now marked UTC. A Local value passes through
				// unchanged.
				if (_LastUpdatedDate.Kind == DateTimeKind.Unspecified)
				{
					_LastUpdatedDate = DateTime.SpecifyKind(_LastUpdatedDate, DateTimeKind.Utc);
				}
				return _LastUpdatedDate;
			}
			set
			{
				
				_LastUpdatedDate = value;
				if (_LastUpdatedDate.Kind == DateTimeKind.Unspecified)
				{
					_LastUpdatedDate = DateTime.SpecifyKind(_LastUpdatedDate, DateTimeKind.Utc);
				}
			}
		}
		
		[DataMember()]
		private ASPnet_ProfileExtendedProperties extendedProperties = new ASPnet_Profile.ASPnet_ProfileExtendedProperties();
	}
}
