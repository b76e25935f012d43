/*
 * Repository processing modes, numbered implicitly from None at zero in declaration order.
 */
namespace Talmevel.Data.Core.Models
{
    public enum RepositoryProcessingState
    {
        None,
        PodcastAndTablet,
        ViewerPodcastAndTablet,
        PackagingOnly,
        TranscriptOnly,
        PackagingPodcastAndTablet,
        ThumbnailFileCopy
    }
}
