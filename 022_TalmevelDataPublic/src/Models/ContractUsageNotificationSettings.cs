using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Struct that contains the "global" email and notification settings for 
    /// a customer contract.
    /// </summary>
    public class ContractUsageNotificationSettings
    {
        /// <summary>
        /// The customer service emails added to all usage notification emails.
        /// </summary>
        public string DefaultEmails { get; set; }

        /// <summary>
        /// An array of preferences for usage notifications. Corresponds to list of options on Mission Control Settings page.
        /// </summary>
        public ContractUsageNotificationSetting[] Settings { get; set; }
    }

    /// <summary>
    /// Struct that contains the settings for a single instance in a list of usage notifications.
    /// </summary>
    public class ContractUsageNotificationSetting
    {
        /// <summary>
        /// Unique identifier for this notification setting.
        /// </summary>
        public Guid PublicId { get; set; }

        /// <summary>
        /// What kind of usage triggers a notification.
        /// </summary>
        public ContractUsageType Type { get; set; }

        /// <summary>
        /// True if this notification should be sent.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// The value that must be exceeded to trigger a notification.
        /// </summary>
        public int Threshold { get; set; }

        /// <summary>
        /// True if the threshold is an absolute number of hours, false if it's a percentage.
        /// </summary>
        public bool IsAbsoluteThreshold { get; set; }

        /// <summary>
        /// Semicolon-separated list of additional emails to send to, besides customer service emails.
        /// </summary>
        public string Emails { get; set; }
     
        /// <summary>
        /// Custom message to add to email when usage notifications are sent.
        /// </summary>
        public string Message { get; set; }
    }
}
