using Talmevel.Data.Core.Models;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data for GradebookReporting Tasks.
    /// </summary>
    [DataContract(IsReference = true)]
    public class GradebookReportingTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// Creates a default instance of the <see cref="GradebookReportingTaskCreationData"/> class
        /// </summary>
        public GradebookReportingTaskCreationData() : base(false)
        {
        }

        /// <summary>
        /// Constructor for a <see cref="GradebookReportingTaskCreationData"/>
        /// </summary>
        /// <param name="affiliationID">Affiliation id of the tenant</param>
        /// <param name="providerID">The ID of the LTI provider for the installation the affiliation uses</param>
        /// <param name="resultSourcedID">The unique ID that the tool consumer uses to identify a user to a result</param>
        /// <param name="outcomeServiceUrl">The URL to push grades back to the LMS at</param>
        /// <param name="gradebookReportingType">The type of Gradebook reporting to use for this task</param>
        public GradebookReportingTaskCreationData(int affiliationID, int providerID, string resultSourcedID, string outcomeServiceUrl, GradebookReportingType gradebookReportingType) : base(false)
        {
            // The base is given only the remapping flag, so the affiliation is assigned after the
            // base call.
            this.AffiliationId = affiliationID;
            // LTI provider whose installation the affiliation uses.
            this.ProviderID = providerID;
            // Identifies the user's result to the tool consumer when grades are sent.
            this.ResultSourcedID = resultSourcedID;
            // The URL that grades are pushed back to.
            this.OutcomeServiceUrl = outcomeServiceUrl;
            // Marked as a DataMember, so it is carried through data contract serialization.
            this.GradebookReportingType = gradebookReportingType;
        }

        /// <summary>
        /// The ID of the LTI provider used to provision this user
        /// </summary>
        [DataMember]
        public int ProviderID { get; set; }

        /// <summary>
        /// The type of gradebook reporting to use for this task
        /// </summary>
        [DataMember]
        public GradebookReportingType GradebookReportingType { get; set; }

        /// <summary>
        /// The unique id that the tool consumer uses to identify a user to a result.
        /// </summary>
        [DataMember]
        public string ResultSourcedID { get; set; }

        /// <summary>
        /// The url to push grades back to the LMS
        /// </summary>
        [DataMember]
        public string OutcomeServiceUrl { get; set; }
    }
}
