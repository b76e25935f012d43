/*
 * Lists stream access methods; VSP, the sole member, is fixed at zero.
 */
namespace Talmevel.Shared
{
    public enum StreamAccessMethod
    {
        VSP = 0
    }
}
