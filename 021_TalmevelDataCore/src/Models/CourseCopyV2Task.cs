/*
 * Carries a course-copy request as a data contract: a target context id, an optional task type and
 * an optional video filter, plus an empty extension bag. The serializer works on the private
 * fields, so the properties are plain pass-throughs with no checks.
 */
namespace Talmevel.Data.Core.Models
{
    using System.Runtime.Serialization;
    using Talmevel.Data;

    [DataContract]
    public class CourseCopyV2Task
    {
        /// <summary>
        /// Contract member names default to the field names, underscore included, so renaming a
        /// private field changes the serialized shape.
        /// </summary>
        [DataMember]
        private int _TargetContextId;
        /// <summary>
        /// Null means no task type was given, and the serializer writes it as nil rather than as
        /// any enum member.
        /// </summary>
        [DataMember]
        private CourseCopyTaskType? _CourseCopyTaskType;
        [DataMember]
        private CourseVideoFilter? _CourseCopyVideoFilter;

        [DataMember]
        CourseCopyV2TaskExtendedProperties extendedProperties = new CourseCopyV2TaskExtendedProperties();

        public CourseCopyV2TaskExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public int TargetContextId 
        {
            get
            {
                return _TargetContextId;
            }
            set
            {
                _TargetContextId = value;
            }
        }
        public CourseCopyTaskType? CourseCopyTaskType 
        {
            get
            {
                return _CourseCopyTaskType;
            }
            set
            {
                _CourseCopyTaskType = value;
            }
        }
        public CourseVideoFilter? CourseCopyVideoFilter 
        {
            get
            {
                return _CourseCopyVideoFilter;
            }
            set
            {
                _CourseCopyVideoFilter = value;
            }
        }


        [DataContract]
        public class CourseCopyV2TaskExtendedProperties
        {
        }
    }
}
