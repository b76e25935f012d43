/*
 * Serializable gradebook reporting task holding a provider id, a result identifier, an outcome
 * service URL and a reporting type. All four are set together by the constructor and keep public
 * setters afterwards.
 */
using Talmevel.Data;
using Talmevel.Data.Core.Models;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    [DataContract]
    public class GradebookReportingServiceTask : ServiceTask
    {
        /// <summary>
        /// Makes no checks: null or empty strings and any provider id are stored exactly as given.
        /// There is no parameterless constructor, so code that creates one must supply all four
        /// values.
        /// </summary>
        public GradebookReportingServiceTask(
            int providerID,
            string resultSourcedID,
            string outcomeServiceUrl,
            GradebookReportingType gradebookReportingType)
        {
            ProviderID = providerID;
            ResultSourcedID = resultSourcedID;
            OutcomeServiceUrl = outcomeServiceUrl;
            GradebookReportingType = gradebookReportingType;
        }

        /// <summary>
        /// Reporting type
        /// </summary>
        [DataMember]
        public GradebookReportingType GradebookReportingType { get; set; }

        /// <summary>
        /// OutcomeService URL
        /// </summary>
        [DataMember]
        public string OutcomeServiceUrl { get; set; }

        /// <summary>
        /// LTI provider ID
        /// </summary>
        [DataMember]
        public int ProviderID { get; set; }

        /// <summary>
        /// ResultSourcedID
        /// </summary>
        [DataMember]
        public string ResultSourcedID { get; set; }
    }
}
