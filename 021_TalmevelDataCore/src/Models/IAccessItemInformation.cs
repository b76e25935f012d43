/*
 * Describes one access item: its id, type, name, parent and editability. Role and
 * PlayableObjectType are nullable, so either may be absent.
 */
using System;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Core.Models
{
    public interface IAccessItemInformation
    {
        Guid AccessItemId { get; set; }
        ObjectType AccessItemType { get; set; }
        string AccessItemName { get; set; }
        Guid AccessItemParentId { get; set; }
        string AcessItemParentName { get; set; }
        AclRoleType? Role { get; set; }
        bool IsEditable { get; set; }
        PlayableObjectType? PlayableObjectType { get; set; }
    }
}
