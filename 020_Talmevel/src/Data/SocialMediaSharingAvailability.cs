/*
 * When social media sharing icons show: never (0), only for public content (1), or for content
 * that can be made public (2).
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    public enum SocialMediaSharingAvailability
    {
        [EnumDescription("Never show social media sharing icons")]
        None = 0,

        [EnumDescription("Only show for content that is public")]
        PublicContent = 1,

        [EnumDescription("Show for content that can be made public")]
        PublicCapableContent = 2
    }
}
