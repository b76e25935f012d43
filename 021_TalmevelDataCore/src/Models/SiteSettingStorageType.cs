/*
 * How a site setting's value is typed, numbered zero to four.
 */
namespace Talmevel.Data.Core.Models
{
    public enum SiteSettingStorageType
    {
        Integer = 0,
        Boolean = 1,
        Float = 2,
        String = 3,
        UniqueIdentifier = 4,
    }
}
