/*
 * Strategies for course copy, numbered 0 and 1, each with an EnumDescription text saying where the
 * copy source information comes from.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data.Core.Models
{
    public enum CourseCopyTaskType
    {
        [EnumDescription("Use information in the LMS retrieved via API to do the copy")]
        LMSApi = 0,

        [EnumDescription("Use information attached to the context (external structure) table to determine source")]
        CopySourceMetadata = 1,
    }
}
