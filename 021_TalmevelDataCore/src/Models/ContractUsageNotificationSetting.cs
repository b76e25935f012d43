namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using Talmevel.Common;
    using Talmevel.Shared.Helpers;

    /// <summary>
    /// Contract usage notification setting
    /// </summary>
    [DataContract]
    public class ContractUsageNotificationSetting
    {
        /// <summary>
        /// Allowed types
        /// </summary>
        private static readonly NotificationEventType[] AllowedTypes = new NotificationEventType[]
        {
            NotificationEventType.ContractUsageQuotaExceeded,
            NotificationEventType.StoredHoursThresholdExceeded,
            NotificationEventType.ArchivedHoursThresholdExceeded,
            NotificationEventType.CreatedHoursThresholdExceeded,
            NotificationEventType.PublicDeliveredHoursThresholdExceeded
        };

        /// <summary>
        /// Gets the setting public id
        /// </summary>
        [DataMember]
        public Guid? PublicId { get; private set; }

        /// <summary>
        /// Gets the setting type
        /// </summary>
        [DataMember]
        public NotificationEventType Type { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the notification is enabled
        /// </summary>
        [DataMember]
        public bool Enabled { get; private set; }

        /// <summary>
        /// Gets the setting threshold
        /// </summary>
        [DataMember]
        public int Threshold { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the threshold is absolute
        /// </summary>
        [DataMember]
        public bool IsAbsoluteThreshold { get; private set; }

        /// <summary>
        /// Gets the notification emails
        /// </summary>
        [DataMember]
        public string Emails { get; private set; }

        /// <summary>
        /// Gets the custom notification message
        /// </summary>
        [DataMember]
        public string Message { get; private set; }

        /// <summary>
        /// Initializes a new instance of the ContractUsageNotificationSetting class
        /// </summary>
        /// <param name="publicId">Public id</param>
        /// <param name="type">Notification type</param>
        /// <param name="enabled">Is notification enabled</param>
        /// <param name="threshold">Notification threshold</param>
        /// <param name="isAbsoluteThreshold">Is hours threshold</param>
        /// <param name="emails">Notification emails</param>
        /// <param name="message">Notification message</param>
        public ContractUsageNotificationSetting(
            Guid? publicId,
            NotificationEventType type,
            bool enabled,
            int threshold,
            bool isAbsoluteThreshold,
            string emails,
            string message)
        {
            // The id must be present and non-empty even though the property type is nullable, so a
            // setting built through this constructor always has a usable PublicId.
            ChkExpect.IsNotNull(publicId, "Missing setting public id");
            ChkExpect.IsNotGuidEmpty(publicId.Value, "Invalid setting public id");
            this.PublicId = publicId;

            // Only the usage and threshold event types listed in AllowedTypes are accepted. Any
            // other NotificationEventType fails this check.
            ChkExpect.IsTrue(AllowedTypes.Contains(type), "Invalid event type");
            this.Type = type;

            this.Enabled = enabled;

            // A threshold of zero is allowed and negative values are rejected. Whether the number
            // is absolute or relative is decided by IsAbsoluteThreshold, not checked here.
            ChkExpect.IsGreaterThanOrEqualTo(threshold, 0, "Invalid threshold");
            this.Threshold = threshold;

            this.IsAbsoluteThreshold = isAbsoluteThreshold;

            // Blank emails and blank messages are both stored as null, so callers only ever see
            // null or real text.
            this.Emails = string.IsNullOrWhiteSpace(emails) ? null : emails;
            this.Message = string.IsNullOrWhiteSpace(message) ? null : message;
        }
    }
}
