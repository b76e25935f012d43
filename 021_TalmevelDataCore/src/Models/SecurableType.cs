/*
 * Securable kinds, numbered unlike ObjectType: there Delivery is 1, here it is 2.
 */
namespace Talmevel.Data.Core.Models
{
    public enum SecurableType
    {
        Affiliation = 0,
        SessionGroup = 1,
        Delivery = 2,
        RemoteRecorder = 3,
        Department = 4,
        PlaylistDelivery = 5,
        NotificationChannel = 6
    }
}
