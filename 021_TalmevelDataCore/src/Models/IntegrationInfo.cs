using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// This class contains information about the version of a Talmevel integration. This class is used to
    /// determine which beta-features should be available in a given integration.
    /// </summary>
    public class IntegrationInfo
    {
        /// <summary>
        /// This is the name of Talmevel instance associated with this integration
        /// </summary>
        [DataMember]
        public string AffiliationName { get; set; }

        /// <summary>
        /// This is the name of the server to which the integration user belongs
        /// </summary>
        [DataMember]
        public string IdProviderName { get; set; }

        /// <summary>
        /// For multi-server aware integrations, this is the name of the server from which the user is signing in.
        /// </summary>
        [DataMember]
        public string IncomingIdProviderName { get; set; }

        /// <summary>
        /// This is the version of the integration plugin itself (this is automatically populated by the SDK)
        /// </summary>
        [DataMember]
        public string ModuleVersion { get; set; }

        /// <summary>
        /// This is the version of the host learning platform
        /// </summary>
        [DataMember]
        public string TargetPlatformVersion { get; set; }

        /// <summary>
        /// This is the time that these values were reported (this is automatically populated by the SDK)
        /// </summary>
        [DataMember]
        public DateTime ReportedTime { get; set; }

        /// <summary>
        /// Default constructor, needed for WCF
        /// </summary>
        public IntegrationInfo()
        {
        }

        /// <summary>
        /// Full Constructor
        /// </summary>
        /// <param name="idProviderName"></param>
        /// <param name="incomingIdProviderName"></param>
        /// <param name="integrationVersion"></param>
        /// <param name="platformVersion"></param>
        public IntegrationInfo(
            string idProviderName,
            string incomingIdProviderName,
            string integrationVersion,
            string platformVersion
            )
        {
            // The full constructor takes no affiliation argument, so AffiliationName always starts
            // as null and has to be set afterwards.
            this.AffiliationName = null;
            // The caller's integrationVersion and platformVersion are stored under the names
            // ModuleVersion and TargetPlatformVersion.
            this.IdProviderName = idProviderName;
            this.IncomingIdProviderName = incomingIdProviderName;
            this.ModuleVersion = integrationVersion;
            this.TargetPlatformVersion = platformVersion;
            // The report time is stamped at construction in UTC, so an object built early and sent
            // later carries the build time rather than the send time.
            this.ReportedTime = DateTime.UtcNow;
        }
    }
}
