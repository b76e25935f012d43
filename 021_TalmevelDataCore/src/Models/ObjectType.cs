/*
 * Object kinds numbered from one, so zero matches no member.
 */
namespace Talmevel.Data.Core.Models
{
    public enum ObjectType
    {
        Delivery = 1,
        SessionGroup = 2,
        RemoteRecorder = 3,
        Affiliation = 4,
        Department = 5,
        Session = 6,
        NotificationChannel = 7,
    }
}
