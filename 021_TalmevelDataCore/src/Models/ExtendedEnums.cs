/*
 * Declares two enums with explicit values, each putting its default member at zero.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data.Core.Models
{
    public enum BuiltInGroupType
    {
        None = 0,
        AllUsers = 1,
        Public = 2
    }

    public enum FolderType
    {
        Normal = 0,
        Sandbox = 1,
        SandboxRoot = 2,
        SandboxArchiveRoot = 3
    }
}
