namespace Talmevel.Data.Public.Repositories
{
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Interface for repositories handling course copy tasks
    /// </summary>
    public interface ICourseCopyTaskRepository
    {
        /// <summary>
        /// Queues a request to copy module content between courses
        /// </summary>
        /// <param name="context">Repository request context</param>
        /// <param name="copyTaskVideo">Set of required details for the copy task request</param>
        /// <returns>A repository result indicating success.</returns>
        RepositoryItemResult<bool> CopyCourse(RepositoryRequestContext context, CourseCopyTaskVideo copyTaskVideo);
    }
}
