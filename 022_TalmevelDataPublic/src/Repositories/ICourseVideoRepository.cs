namespace Talmevel.Data.Public.Repositories
{
    using Talmevel.Data.Public.Models;

    /// <summary>
    /// Represents a repository for reading CourseVideos
    /// </summary>
    public interface ICourseVideoRepository
    {
        /// <summary>
        /// Gets a list of CourseVideos for an external context.
        /// </summary>
        /// <param name="context">The context of this request</param>
        /// <param name="externalContext">External context</param>
        /// <param name="courseVideoType">Only videos of this CourseVideoType will be returned</param>
        /// <param name="paging">Standard paging parameters</param>
        /// <returns>A collection of CourseVideos</returns>
        RepositoryQueryResult<CourseVideo> GetCourseVideosForExternalContext(RepositoryRequestContext context, string externalContext, CourseVideoType courseVideoType, PagingParameters paging);
    }
}
