/*
 * Base contract that pairs an integer ACL id with a public Guid.
 */
using System;

namespace Talmevel.Data.Core.Models
{
    public interface IAclEntry
    {
        int aclID { get; set; }
        Guid PublicId { get; set; }
    }
}
