/*
 * Group-management permission levels with display labels: Creators is 0, AdminsOnly is 1 and
 * Nobody is 2.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    public enum GroupManagementPermissions
    {
        [EnumDescription("Admins & Creators")]
        Creators   = 0,

        [EnumDescription("Admins only")]
        AdminsOnly = 1,

        [EnumDescription("Nobody")]
        Nobody     = 2,
    }
}
