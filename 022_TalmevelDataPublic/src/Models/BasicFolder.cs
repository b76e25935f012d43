/*
 * Guid-keyed folder model; JsonSchemaFlatten makes NJsonSchema inline the inherited properties
 * into its schema.
 */
using System;
using NJsonSchema.Annotations;

namespace Talmevel.Data.Public.Models
{
    [JsonSchemaFlatten]
    public class BasicFolder : ModelBase<Guid>
    {
        public BasicFolder()
        {
            
        }
    }
}
