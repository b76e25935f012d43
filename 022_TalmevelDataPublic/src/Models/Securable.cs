using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A resource on which roles are granted (see AccessControlPolicy). Only the id and name of the base model are used.
    /// </summary>
    public class Securable : ModelBase<Guid>
    {
    }
}
