/*
 * Taggable kinds, explicitly numbered zero to three.
 */
namespace Talmevel.Data.Core.Models
{
    public enum TaggableType
    {
        SessionGroup = 0,
        Delivery = 1,
        User = 2,
        RemoteRecorder = 3
    }
}
