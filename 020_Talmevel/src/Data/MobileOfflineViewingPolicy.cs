/*
 * Site policy for offline viewing on mobile, with display labels: Disallow is 0, deferring to
 * session or folder download settings is 1, and allowing all sessions is 2.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    public enum MobileOfflineViewingPolicy
    {
        [EnumDescription("Disallow")]
        Disallow = 0,

        [EnumDescription("Based on session or folder download settings")]
        FollowDeliveryDownloadSettings = 1,

        [EnumDescription("Allow for all sessions")]
        AllowAllSessions = 2,
    }
}
