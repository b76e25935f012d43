/*
 * Kinds of relation to an external record; values are implicit, so CopySource is 0,
 * HierarchyAncestor 1 and Template 2.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data.Core.Models
{
    public enum ExternalRelationType
    {
        [EnumDescription("CopySource")]
        CopySource,

        [EnumDescription("HierarchyAncestor")]
        HierarchyAncestor,

        [EnumDescription("Template")]
        Template
    }

}
