/*
 * Default sharing for sessions in a folder, with user-facing descriptions; access widens as the
 * number rises, from creator-only (0) to public (4). The two unlisted options, 1 and 3, require
 * the link, and options 3 and 4 require no sign-in.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    public enum SessionGroupDefaultShareSetting
    {
        [EnumDescription("The folder creator can view or edit sessions in the folder.")]
        Creator = 0,

        [EnumDescription("Unlisted, anyone at your organization who has the link can access sessions within the folder.")]
        AnyoneInOrganizationWithLink = 1,

        [EnumDescription("Anyone at your organization can find and access sessions within the folder.")]
        AnyoneInOrganization = 2,

        [EnumDescription("Unlisted, anyone who has the link can access sessions within the folder. No sign-in required.")]
        AnyoneWithLink = 3,

        [EnumDescription("Anyone on the internet can find and access sessions within the folder. No sign-in required.")]
        Public = 4,
    }
}
