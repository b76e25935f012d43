/*
 * Course video filter choices, numbered 0 to 3, with All as the default.
 */
namespace Talmevel.Data.Core.Models
{
    public enum CourseVideoFilter
    {
        All = 0,
        NoZoomVideos = 1,
        NoScheduledRecordingVideos = 2,
        NoZoomOrScheduledRecordingVideos = 3,
    }
}
