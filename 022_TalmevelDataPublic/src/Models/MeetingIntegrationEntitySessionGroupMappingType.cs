/*
 * One mapping type, 0, whose EnumDescription repeats its name.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data.Public.Models
{
    public enum MeetingIntegrationEntitySessionGroupMappingType
    {
        [EnumDescription("FullMeetingTitle")]
        FullMeetingTitle = 0
    }
}
