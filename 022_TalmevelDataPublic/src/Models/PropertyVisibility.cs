/*
 * Two visibility levels. PublicOnly is 0 and the default.
 */
namespace Talmevel.Data.Public.Models
{
    public enum PropertyVisibility
    {
        PublicOnly = 0,
        PublicAllowed = 1
    }
}
