/*
 * Represents one worker row: a process id, a heartbeat time and a state value, serialized through
 * its private [DataMember] fields, with the heartbeat kept tagged as UTC.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
	[DataContract()]
	public partial class ScalableFrontendWorkerRow
	{
		public ScalableFrontendWorkerRow()
		{
		}

		[DataContract()]
		public partial class ScalableFrontendWorkerRowExtendedProperties{
		}
[DataMember()]
		private System.Guid _ProcessId;
[DataMember()]
		private System.DateTime _Heartbeat;
[DataMember()]
		private ScalableFrontendWorkerState _State;
		public ScalableFrontendWorkerRow.ScalableFrontendWorkerRowExtendedProperties ExtendedProperties {
			get { return extendedProperties; }
			set { extendedProperties = value; }
		}

		public System.Guid ProcessId
		{
			get
			{
				return _ProcessId;
			}
			set
			{
				
				_ProcessId = value;
			}
		}
		
		public System.DateTime Heartbeat
		{
			get
			{
				
				// A heartbeat with Unspecified kind is relabelled Utc without shifting its ticks,
				// and the getter writes that back, so reading the property can change the stored
				// field. A value that is already Local stays Local and is not converted.
				if (_Heartbeat.Kind == DateTimeKind.Unspecified)
				{
					_Heartbeat = DateTime.SpecifyKind(_Heartbeat, DateTimeKind.Utc);
				}
				return _Heartbeat;
			}
			set
			{
				
				_Heartbeat = value;
				if (_Heartbeat.Kind == DateTimeKind.Unspecified)
				{
					_Heartbeat = DateTime.SpecifyKind(_Heartbeat, DateTimeKind.Utc);
				}
			}
		}
		
		public ScalableFrontendWorkerState State
		{
			get
			{
				return _State;
			}
			set
			{
				
				_State = value;
			}
		}
		
		[DataMember()]
		private ScalableFrontendWorkerRowExtendedProperties extendedProperties = new ScalableFrontendWorkerRow.ScalableFrontendWorkerRowExtendedProperties();
	}
}
