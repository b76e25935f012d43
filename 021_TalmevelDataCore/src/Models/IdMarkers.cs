namespace Talmevel.Data.Core.Models
{
    // Marker interfaces of the id-only model classes (IdComment, IdCommentThread, IdNotificationChannel,
    // IdNotificationPreference, Subscription, IdTag).

    public interface IComment
    {
    }

    public interface ICommentThread
    {
    }

    public interface INotificationChannel
    {
    }

    public interface INotificationPreference
    {
    }

    public interface ISubscription
    {
    }

    public interface ITag
    {
    }
}
