namespace Talmevel.Data.Public.Models
{
    /// <summary>
    ///  Describes the mechanism through which LTI course videos are consolidated.
    /// </summary>
    public enum CourseVideoType
    {
        /// <summary>
        /// Videos are consolidated by Moodle course group in which they are uploaded.
        /// </summary>
        GroupBasedCourseVideo,

        /// <summary>
        /// Videos are consolidated by Moodle course in which they are uploaded.
        /// </summary>
        FolderBasedCourseVideo,

        /// <summary>
        /// Videos are consolidated by Moodle context (type and id) in which they are uploaded.
        /// </summary>
        ContextBasedCourseVideo,

        /// <summary>
        /// Videos are consolidated by folder and context ID in which they are uploaded.
        /// </summary>
        FolderContextBasedCourseVideo,

        /// <summary>
        /// Videos are consolidated by folder, group ID and context ID in which they are uploaded.
        /// </summary>
        FolderContextGroupBasedCourseVideo
    }
}
