/*
 * Principal kinds: individual user (zero, the default) or group.
 */
namespace Talmevel.Data.Core.Models
{
    public enum PrincipalType
    {
        ASPnet_User = 0,
        Group = 1,
    }
}
