using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A role that an access control policy grants to a principal on a securable resource.
    /// Read and written through IAccessControlRoleRepository; only the id and name of the base model are used.
    /// </summary>
    public class Role : ModelBase<Guid>
    {
    }
}
