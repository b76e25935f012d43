/*
 * Who may create sandboxes; each member carries a display description read through the
 * DescriptiveEnum attribute.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data.Core.Models
{
    public enum SandboxCreation
    {
        [EnumDescription("Nobody")]
        None = 0,

        [EnumDescription("Admins, creators & videographers")]
        Creators = 1,

        [EnumDescription("Everyone")]
        AllUsers = 2
    }
}
