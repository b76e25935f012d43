namespace Talmevel.Data.Core.Models
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Talmevel.Common;
    using Talmevel.Shared.Helpers;

    /// <summary>
    /// Contract usage notification settings
    /// </summary>
    [DataContract]
    public class ContractUsageNotificationSettings
    {
        /// <summary>
        /// The default emails
        /// </summary>
        [DataMember]
        public string DefaultEmails { get; private set; }

        /// <summary>
        /// Update default emails
        /// </summary>
        [DataMember]
        public bool UpdateDefaultEmails { get; private set; }

        /// <summary>
        /// The settings
        /// </summary>
        [DataMember]
        public ContractUsageNotificationSetting[] Settings { get; private set; }

        /// <summary>
        /// Initializes a new instance of the ContractUsageNotificationSettings class
        /// </summary>
        /// <param name="defaultEmails">Default emails</param>
        /// <param name="settings">Settins to update</param>
        public ContractUsageNotificationSettings(
            string defaultEmails,
            IEnumerable<ContractUsageNotificationSetting> settings)
        {
            // A blank or whitespace value is stored as null. UpdateDefaultEmails still becomes
            // true for it, so an empty string means clear the defaults while null means leave them
            // unchanged.
            this.DefaultEmails = string.IsNullOrWhiteSpace(defaultEmails) ? null : defaultEmails;
            // This checks the raw argument for null, not the normalized value. For example, ""
            // gives DefaultEmails = null and UpdateDefaultEmails = true.
            this.UpdateDefaultEmails = defaultEmails != null;
            // The settings are copied into an array once, so later changes to the source sequence
            // are not seen. A null sequence throws here.
            this.Settings = settings.ToArray();
        }
    }
}
