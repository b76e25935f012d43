using System;
using Talmevel.Data.Core.Models;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Stores outcome service configuration for the GradebookReportingTasks backend task.
    /// </summary>
    public class GradebookReportingTaskMetadata : BackendTaskMetadata
    {
        /// <summary>
        ///  Gets or sets the provider ID.
        /// </summary>
        public int ProviderID { get; private set; }
        /// <summary>
        ///  Gets or sets the Outcomes Service URL.
        /// </summary>
        public String OutcomeServiceUrl { get; private set; }
        /// <summary>
        ///  Gets or sets Result Sourced ID.
        /// </summary>
        public String ResultSourcedID { get; private set; }
        /// <summary>
        ///  Gets or sets the task type.
        /// </summary>
        public GradebookReportingType? TaskType { get; private set; }

        /// <summary>
        /// Stores LTI outcome reporting values. The class has private setters and no serialization
        /// attributes, so values come only through this constructor.
        /// </summary>
        public GradebookReportingTaskMetadata(int providerID, string outcomeServiceUrl, string resultSourcedID, GradebookReportingType? taskType)
        {
            ProviderID = providerID;
            OutcomeServiceUrl = outcomeServiceUrl;
            ResultSourcedID = resultSourcedID;
            TaskType = taskType;
        }
    }
}
