namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A Talmevel PRO user account
    /// </summary>
    public class ProSalesforceContact : ModelBase
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(ProSalesforceContact).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProSalesforceContact" /> class.
        /// </summary>
        public ProSalesforceContact() : 
            base(ClassName) 
        { }

        /// <summary>
        /// These properties carry no visibility attributes, so none of them are marked for public
        /// exposure. The two opt-in flags default to false when not set.
        /// </summary>
        public string Email { get; set; }
        public string Organization { get; set; }
        public string CompanySize { get; set; }
        public string JobFunction { get; set; }
        public string ProPhoneNumber { get; set; }
        public string ProCountry { get; set; }
        public bool SalesOptIn { get; set; }
        public bool MarketingOptIn { get; set; }
        public bool RequestedToBeContacted { get; set; }
        public string LeadSource { get; set; }
    }
}
