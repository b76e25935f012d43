using System;
using Talmevel.Data.Core.Models;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Stores course copy configuration for the backend task.
    /// </summary>
    public class CourseCopyTaskMetadata : BackendTaskMetadata
    {
        /// <summary>
        ///  Gets or sets the provider ID.
        /// </summary>
        public int ProviderID { get; private set; }
        /// <summary>
        ///  Gets or sets the target context ID.
        /// </summary>
        public int TargetContextID { get; private set; }
        /// <summary>
        ///  Gets or sets the target context.
        /// </summary>
        public String TargetContext { get; private set; }
        /// <summary>
        ///  Gets or sets the task type.
        /// </summary>
        public CourseCopyTaskType? TaskType { get; private set; }
        /// <summary>
        ///  Gets or sets the video filter.
        /// </summary>
        public CourseVideoFilter? VideoFilter { get; private set; }

        /// <summary>
        /// Unlike most task metadata here, this class has no Serializable or DataMember attributes,
        /// and its setters are private, so values come only from this constructor.
        /// </summary>
        public CourseCopyTaskMetadata(int providerID, int targetContextID, String targetContext, CourseCopyTaskType? taskType, CourseVideoFilter? videoFilter)
        {
            ProviderID = providerID;
            TargetContextID = targetContextID;
            TargetContext = targetContext;
            // TaskType and VideoFilter are nullable and stored as given, so a null means no value
            // was supplied.
            TaskType = taskType;
            VideoFilter = videoFilter;
        }
    }
}
