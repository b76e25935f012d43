/*
 * External providers with display texts from EnumDescription, numbered 0 to 4; Webex shows as
 * Webex Meetings and TeamsTenant as Teams Tenant.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data.Core.Models
{
    public enum ExternalProviderType
    {
        [EnumDescription("Zoom")]
        Zoom = 0,

        [EnumDescription("Hive")]
        Hive = 1,

        [EnumDescription("Kollective")]
        Kollective = 2,

		[EnumDescription("Webex Meetings")]
		Webex = 3,

        [EnumDescription("Teams Tenant")]
        TeamsTenant = 4,
	}
}
