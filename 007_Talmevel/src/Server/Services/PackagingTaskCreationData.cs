using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data for Packaging Tasks.
    /// </summary>
    [DataContract(IsReference = true)]
    public class PackagingTaskCreationData : SessionTaskCreationData
    {
        /// <summary>
        /// Parameterless ctor.  Provided only to allow checked-in golden run for Labs tests
        /// </summary>
        [Obsolete("Do not use, this only exists for Talmevel.Labs test purposes", true)]
        public PackagingTaskCreationData(bool taskTypeRemappingSupported)
            : base(0, 0, taskTypeRemappingSupported)
        {
        }

        /// <summary>
        /// Constructor for PackagingTaskCreationData.
        /// </summary>
        /// <param name="sessionId">Associated session (DB ID).</param>
        /// <param name="affiliationId">Associated university (DB ID).</param>
        /// <param name="taskTypeRemappingSupported">Whether task type remapping is supported.</param>
        public PackagingTaskCreationData(int sessionId, int affiliationId, bool taskTypeRemappingSupported)
            : base(sessionId, affiliationId, taskTypeRemappingSupported)
        {
        }

        /// <summary>
        /// Gets or sets the related session public ID.
        /// </summary>
        [DataMember]
        public System.Guid SessionPublicId { get; set; }
    }
}
