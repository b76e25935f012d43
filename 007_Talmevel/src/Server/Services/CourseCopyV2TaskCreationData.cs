using Talmevel.Data.Core.Models;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creations data for CourseCopyV2Tasks
    /// </summary>
    [DataContract(IsReference = true)]
    public class CourseCopyV2TaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// Constructor for getting a CourseCopyTask
        /// </summary>
        [System.Obsolete("Do not use, this only exists for deserialization purposes", true)]
        public CourseCopyV2TaskCreationData() : base(false)
        {
        }
        
        /// <summary>
        /// Constructor for getting a CourseCopyTask
        /// </summary>
        /// <param name="affiliationId">The affiliationId of the installation</param>
        /// <param name="targetContextID">The targetContextID of the course</param>
        /// <param name="taskType">The task type of the copy</param>
        /// <param name="videoFilter">The video filter of the copy</param>
        public CourseCopyV2TaskCreationData(int affiliationId, int targetContextID, CourseCopyTaskType taskType, CourseVideoFilter videoFilter) : base(affiliationId, false)
        {
            // All three values set here are DataMembers.
            TargetContextID = targetContextID;
            // Is a DataMember, so it is carried through data contract serialization.
            CourseCopyTaskType = taskType;
            // Is a DataMember, so it is carried through data contract serialization.
            CourseCopyVideoFilter = videoFilter;
        }

        /// <summary>
        /// Gets or sets TargetContextID of the course to be copied into
        /// </summary>
        [DataMember]
        public int TargetContextID { get; set; }

        /// <summary>
        /// Gets or sets the Type of this course copy
        /// </summary>
        [DataMember]
        public CourseCopyTaskType CourseCopyTaskType { get; set; }

        /// <summary>
        /// Gets or sets the Video Filter of this course copy
        /// </summary>
        [DataMember]
        public CourseVideoFilter CourseCopyVideoFilter { get; set; }
    }
}
