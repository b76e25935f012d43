/*
 * Mapping options 0 to 2. The default allows both mapped and non-mapped imports.
 */
namespace Talmevel.Data.Public.Models
{
    public enum MeetingImportCustomFolderMappingOption
    {
        MappedAndNonMappedImportsAllowed = 0,
        MappedImportsOnlyAllowed = 1,
        NoMappingsAllowed = 2,
    }
}
