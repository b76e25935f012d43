/*
 * Course copy generations, each with a description; None (0) means nothing was copied, and the V2
 * values 2 to 4 differ by where the copied videos come from.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data.Core.Models
{
    public enum CourseCopyVersion
    {
        [EnumDescription("No content copied")]
        None = 0,

        [EnumDescription("Source course videos copied on provisioning (legacy)")]
        V1 = 1,

        [EnumDescription("Source course videos copied on provisioning")]
        V2Automatic = 2,

        [EnumDescription("Course template folder videos copied on provisioning")]
        V2TemplateAutomatic = 3,

        [EnumDescription("Videos copied from manually chosen source folder")]
        V2Manual = 4,
    }
}
