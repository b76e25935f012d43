/*
 * Carries what is needed to create a metadata extraction task for one session: the base session
 * task data plus a flag saying whether OCR should run.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Activation;

using Talmevel.Shared;
using Talmevel.Data;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// With IsReference set, the DataContractSerializer keeps object identity, writing a shared
    /// instance once and referring back to it.
    /// </summary>
    [DataContract(IsReference = true)]
    public class MetadataExtractorTaskCreationData : SessionTaskCreationData
    {
        /// <summary>
        /// Passes all three arguments unchanged to the base constructor; ShouldPerformOcr stays
        /// false until set.
        /// </summary>
        public MetadataExtractorTaskCreationData(int sessionId, int affiliationId, bool taskTypeRemappingSupported)
            : base(sessionId, affiliationId, taskTypeRemappingSupported)
        {
        }

        /// <summary>
        /// Specifies whether the OCR Module should perform an OCR.
        /// </summary>
        [DataMember]
        public bool ShouldPerformOcr { get; set; }
    }
}
