using System.Collections.Generic;
using System.Linq;
using NJsonSchema.Annotations;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// CourseCopyTaskVideo, used to copy job to server
    /// </summary>
    public class CourseCopyTaskVideo
    {
        /// <summary>
        /// the provider id name from media service provider table
        /// </summary>
        public string IdProviderName { get; set; }

        /// <summary>
        /// the source media course contexts associated with an external course
        /// </summary>
        public IEnumerable<string> SourceCourseContexts { get; set; }

        /// <summary>
        /// the target media course context associated with a external course
        /// </summary>
        public string TargetCourseContext { get; set; }


    }
}
