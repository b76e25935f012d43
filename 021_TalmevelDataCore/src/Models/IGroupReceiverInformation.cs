/*
 * Group receiver details. GroupId and BuiltInGroupType are both nullable, so either may be absent.
 */
using System;

using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Core.Models
{
    public interface IGroupReceiverInformation
    {
        Guid? GroupId { get; set; }
        BuiltInGroupType? BuiltInGroupType { get; set; }
        string GroupName { get; set; }
        string GroupProviderName { get; set; }
    }
}
