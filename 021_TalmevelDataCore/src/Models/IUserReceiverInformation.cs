/*
 * User receiver details: an optional user Guid and a string key.
 */
using System;

namespace Talmevel.Data.Core.Models
{
    public interface IUserReceiverInformation
    {
        Guid? UserId { get; set; }
        string UserKey { get; set; }
    }
}
