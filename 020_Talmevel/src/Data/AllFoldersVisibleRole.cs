/*
 * Who sees all folders: nobody (0, the default) or admins.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    public enum AllFoldersVisibleRole
    {
        [EnumDescription("Nobody")]
        None = 0,
        [EnumDescription("Admin")]
        Admin = 1
    }
}
