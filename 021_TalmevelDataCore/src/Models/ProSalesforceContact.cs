using System;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// ProSalesforceContact
    /// </summary>
    public class ProSalesforceContact
    {
        /// <summary>
        /// Unique user ID of the associated Talmevel user
        /// </summary>
        public string Id;

        /// <summary>
        /// The email
        /// </summary>
        public string Email;

        /// <summary>
        /// The organization
        /// </summary>
        public string Organization__c;

        /// <summary>
        /// The company size
        /// </summary>
        public string Company_Size__c;

        /// <summary>
        /// The Job function
        /// </summary>
        public string Job_Function__c;

        /// <summary>
        /// The phone number
        /// </summary>
        public string Pro_Phone_Number__c;

        /// <summary>
        /// The country
        /// </summary>
        public string Pro_Country__c;

        /// <summary>
        /// Sales can reach out opt-in flag
        /// </summary>
        public bool Sales_Opt_In__c;

        /// <summary>
        /// Markering can reach out opt-in flag
        /// </summary>
        public bool Marketing_Opt_In__c;

        /// <summary>
        /// This field is NOT written by the frontend, it is calculated on the backend
        /// The last date that the user requested to be contacted by Talmevel sales about going Enterprise
        /// </summary>
        public DateTime? Last_Request_Ent_Contact_Pro__c;

        /// <summary>
        /// The lead source or UTM for lead source reporting by Salesforce
        /// </summary>
        public string LeadSource;
    }
}
