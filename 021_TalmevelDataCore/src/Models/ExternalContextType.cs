/*
 * Kinds of external context value, each described by its own name through EnumDescription;
 * explicit numbers 0 to 6 keep each member's number fixed if members are reordered.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data.Core.Models
{
	public enum ExternalContextType
	{
		[EnumDescription("Unknown")]
		Unknown = 0,

		[EnumDescription("StreamOptimizationToken")]
		StreamOptimizationToken = 1,

		[EnumDescription("MeetingId")]
		MeetingId = 2,
		
		[EnumDescription("CourseId")]
		CourseId = 3,

		[EnumDescription("TermId")]
		TermId = 4,

		[EnumDescription("HierarchyId")]
		HierarchyId = 5,

		[EnumDescription("CustomDeliveryId")]
		CustomDeliveryId = 6,
	}
}
