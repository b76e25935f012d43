/*
 * Serializable report-generation task holding a report type, a date range, the requester's email
 * and id, and a culture name. Its attribute pairs the general task state enum with a string prefix
 * and one identifier.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Data;
using Talmevel.Data.Core.Models;

namespace Talmevel.Server.Services
{
    [ServiceTaskResourceMapping(typeof(TaskState), "StatsReportGenerator_TaskState_", new string[] { "9F95BAF2-44C9-468F-A144-14C80DC7FF29" })]
    [DataContract]
    public class StatsReportGeneratorServiceTask : ServiceTask
    {
        [DataMember]
        public StatsReportType ReportType { get; set; }

        // DateTimeOffset keeps the offset, so start and end compare as instants across time zones;
        // nothing here checks that StartDate comes before EndDate.
        [DataMember]
        public DateTimeOffset StartDate { get; set; }

        [DataMember]
        public DateTimeOffset EndDate { get; set; }

        [DataMember]
        public string RequestorEmail { get; set; }

        [DataMember]
        public Guid RequestorId { get; set; }

        [DataMember]
        public string CultureName { get; set; }
    }
}
