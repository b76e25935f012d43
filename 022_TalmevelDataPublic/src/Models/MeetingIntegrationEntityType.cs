/*
 * Teams entity kinds 0 to 2, each with an EnumDescription equal to its name.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data.Public.Models
{
    public enum MeetingIntegrationEntityType
    {
        [EnumDescription("TeamsUser")]
        TeamsUser = 0,
        [EnumDescription("TeamsGroup")]
        TeamsGroup = 1,
        [EnumDescription("TeamsGroupPrivateChannel")]
        TeamsGroupPrivateChannel = 2,
    }
}
