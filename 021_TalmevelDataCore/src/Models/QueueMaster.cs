using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
	/// <summary>
	/// Class to represent records in the QueueMaster table.
	/// </summary>
	[DataContract]
	public class QueueMaster
	{
		[DataMember]
		private Guid _masterId;
		[DataMember]
		private string _machineName;
		[DataMember]
		private int _processId;
		/// <summary>
		/// Stored as given except that an Unspecified kind is relabelled as Utc; Local values keep
		/// their Local kind.
		/// </summary>
		[DataMember]
		private DateTime _lastHeartbeat;
		
		[DataContract]
		public class QueueMasterExtendedProperties {}
		/// <summary>
		/// Null after deserialization unless the payload includes it, since the initializer does
		/// not run.
		/// </summary>
		[DataMember]
		private QueueMasterExtendedProperties extendedProperties = new QueueMasterExtendedProperties();
		public QueueMasterExtendedProperties ExtendedProperties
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
		/// <remarks>Corresponds to QueueMaster.masterId, for details refer to the database schema documentation.</remarks>
		public Guid masterId
		{
			get
			{
				return _masterId;
			}
			set
			{
				_masterId = value;
			}
		}
		/// <remarks>Corresponds to QueueMaster.machineName, for details refer to the database schema documentation.</remarks>
		public string machineName
		{
			get
			{
				return _machineName;
			}
			set
			{
				_machineName = value;
			}
		}
		/// <remarks>Corresponds to QueueMaster.processId, for details refer to the database schema documentation.</remarks>
		public int processId
		{
			get
			{
				return _processId;
			}
			set
			{
				_processId = value;
			}
		}
		/// <remarks>Corresponds to QueueMaster.lastHeartbeat, for details refer to the database schema documentation.</remarks>
		public DateTime lastHeartbeat
		{
			get
            {
                // Deserialization writes the field directly and bypasses the setter, so the getter
                // normalizes again. It also overwrites the field, which means a read changes
                // state.
                if (_lastHeartbeat.Kind == DateTimeKind.Unspecified)
                {
                    // SpecifyKind only relabels the value and never converts it, so 09:00
                    // Unspecified becomes 09:00 UTC, not a shifted time.
                    _lastHeartbeat = DateTime.SpecifyKind(_lastHeartbeat, DateTimeKind.Utc);
                }
                return _lastHeartbeat;
            }
            set
            {
                _lastHeartbeat = value;
                // Assign first and then normalize, so the stored field never keeps an Unspecified
                // kind after a set.
                if (_lastHeartbeat.Kind == DateTimeKind.Unspecified)
                {
                    _lastHeartbeat = DateTime.SpecifyKind(_lastHeartbeat, DateTimeKind.Utc);
                }
            }
		}
	}
}
