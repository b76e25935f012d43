/*
 * ImportDisabled is 0, so it is the default.
 */
namespace Talmevel.Data.Public.Models
{
    public enum ExternalProviderUserImportType
    {
        ImportDisabled = 0,
        ImportEnabled = 1
    }
}
