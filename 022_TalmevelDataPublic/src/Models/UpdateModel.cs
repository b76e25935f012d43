/*
 * A Guid-keyed model that adds only an update timestamp and passes the given type name to its
 * base.
 */
using System;

namespace Talmevel.Data.Public.Models
{
    public class UpdateModel : ModelBase<Guid>
    {
        public UpdateModel(string typeName) : base(typeName)
        {
        }

        public DateTime UpdateDate { get; set; }
    }
}
