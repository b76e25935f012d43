/*
 * Byte-backed erasure permission levels, each with a display label; the values are 0, 2, 3 and 4,
 * so no member is 1.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    public enum ErasurePermissions: byte
    {
        [EnumDescription("Disabled")]
        Nobody = 0,

        [EnumDescription("Admins only")]
        Admins = 2,

        [EnumDescription("Department Admins and up")]
        DepartmentAdmins = 3,

        [EnumDescription("Department Admins and up, plus Creators that are owners on the delivery")]
        CreatorsIfOwners = 4,
    }
}
