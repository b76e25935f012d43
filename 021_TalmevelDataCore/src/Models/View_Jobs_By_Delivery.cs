using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
	/// <summary>
	/// Class to represent the information in the object: View_Jobs_By_Delivery.
	/// </summary>
	[DataContract]
	public class View_Jobs_By_Delivery
	{
		[DataMember]
		private Guid _DeliveryPublicId;
		[DataMember]
		private Guid _SessionPublicId;
		[DataMember]
		private Guid _JobServiceId;
		/// <summary>
		/// An Unspecified kind is treated as UTC by both accessors; Local and Utc values pass
		/// through unchanged.
		/// </summary>
		[DataMember]
		private DateTime _JobTaskUpdated;
		
		[DataContract]
		public class View_Jobs_By_DeliveryExtendedProperties {}
		/// <summary>
		/// DataContract deserialization leaves this null unless the payload carries it.
		/// </summary>
		[DataMember]
		private View_Jobs_By_DeliveryExtendedProperties extendedProperties = new View_Jobs_By_DeliveryExtendedProperties();
		public View_Jobs_By_DeliveryExtendedProperties ExtendedProperties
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
		/// <remarks>Corresponds to View_Jobs_By_Delivery.DeliveryPublicId, for details refer to the database schema documentation.</remarks>
		public Guid DeliveryPublicId
		{
			get
			{
				return _DeliveryPublicId;
			}
			set
			{
				_DeliveryPublicId = value;
			}
		}
		/// <remarks>Corresponds to View_Jobs_By_Delivery.SessionPublicId, for details refer to the database schema documentation.</remarks>
		public Guid SessionPublicId
		{
			get
			{
				return _SessionPublicId;
			}
			set
			{
				_SessionPublicId = value;
			}
		}
		/// <remarks>Corresponds to View_Jobs_By_Delivery.JobServiceId, for details refer to the database schema documentation.</remarks>
		public Guid JobServiceId
		{
			get
			{
				return _JobServiceId;
			}
			set
			{
				_JobServiceId = value;
			}
		}
		/// <remarks>Corresponds to View_Jobs_By_Delivery.JobTaskUpdated, for details refer to the database schema documentation.</remarks>
		public DateTime JobTaskUpdated
		{
			get
			{
				    // The field may arrive Unspecified through deserialization, which bypasses the
				    // setter, so it is fixed up on read and written back.
				    if (_JobTaskUpdated.Kind == DateTimeKind.Unspecified)
                    {
                        // Only the Kind flag changes and the ticks stay the same: 14:30
                        // Unspecified reads as 14:30 UTC.
                        _JobTaskUpdated = DateTime.SpecifyKind(_JobTaskUpdated, DateTimeKind.Utc);
                    }

					return _JobTaskUpdated;
			}
			set
			{
					_JobTaskUpdated = value;

                    // Normalizing after the assignment means a later read finds the field already
                    // marked Utc.
                    if (_JobTaskUpdated.Kind == DateTimeKind.Unspecified)
                    {
                        _JobTaskUpdated = DateTime.SpecifyKind(_JobTaskUpdated, DateTimeKind.Utc);
                    }
			}
		}
	}
}
