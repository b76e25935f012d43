using Talmevel.Data.Core.Models;

using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creations data for StatsReportGeneratorTasks
    /// </summary>
    [DataContract(IsReference = true)]
    public class StatsReportGeneratorTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// Constructor for getting an StatsReportGeneratorTask
        /// </summary>
        public StatsReportGeneratorTaskCreationData() : base(false)
        {
        }
        
        /// <summary>
        /// Gets or sets the report type
        /// </summary>
        [DataMember]
        public StatsReportType ReportType { get; set; }

        /// <summary>
        /// Gets or sets the start date to be used in the report
        /// </summary>
        [DataMember]
        public DateTimeOffset StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end date to be used in the report
        /// </summary>
        [DataMember]
        public DateTimeOffset EndDate { get; set; }

        /// <summary>
        /// Gets or sets the public ID of the requestor of the report.
        /// </summary>
        [DataMember]
        public Guid RequestorId { get; set; }

        /// <summary>
        /// Gets or sets the email of the requestor of the report.
        /// </summary>
        [DataMember]
        public string RequestorEmail { get; set; }

        /// <summary>
        /// Gets or sets the user's CultureName
        /// </summary>
        [DataMember]
        public string CultureName { get; set; }
    }
}
