/*
 * The outward view of a Webex integration, built from the full metadata by copying a chosen subset
 * of its fields. OAuth tokens, token expiry, the refresh lock time, the poll date, the int ids,
 * the user id and the LTI import type are left out. Two settings that the full record lacks stay
 * false, and the custom folder mapping option keeps its enum default. IsTypeName and IsType
 * recognise a model by this class's name, ignoring case.
 */
using Talmevel.Data.Public.Models.WebexIntegration;
using System;

namespace Talmevel.Data.Public.Models
{
    public class WebexIntegrationMetadataPublic : ModelBase<Guid>
    {
        /// <summary>
        /// Read once from the type, giving "WebexIntegrationMetadataPublic".
        /// </summary>
        public static readonly string ClassName = typeof(WebexIntegrationMetadataPublic).Name;

        public Guid ExternalProviderPublicId { get; set; }

        public string ExternalProviderName { get; set; }

        public string ExternalProviderDescription { get; set; }

        public string AccountId { get; set; }

        public ExternalProviderMeetingIntegrationStatus MeetingIntegrationStatus { get; set; }

        /// <summary>
        /// Nullable here although the source CreateDate is not, so an instance built from metadata
        /// always has a value.
        /// </summary>
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// Filled from the source's DefaultSessionGroupPublicId. The int DefaultSessionGroupId is
        /// not carried over.
        /// </summary>
        public Guid? DefaultFolderPublicId { get; set; }

        public Guid? AcceptedImportUserGroupPublicId { get; set; }

        public string AlertNotificationEmailList { get; set; }

        /// <summary>
        /// The builder leaves this and SendUnknownHostInviteEmails at false.
        /// </summary>
        public bool EnableUserMeetingFolderAndMapping { get; set; }

        public bool SendUnknownHostInviteEmails { get; set; }

        public MeetingImportAutomaticImportType AutomaticImportType { get; set; }

        public bool AutoShareTalmevelParticipants { get; set; }

        public bool AutoShareNonTalmevelParticipants { get; set; }

        /// <summary>
        /// The builder never sets this, so a built instance keeps the enum's default value.
        /// </summary>
        public MeetingImportCustomFolderMappingOption CustomFolderMappingOption { get; set; }

        public static bool IsTypeName(string typeName)
        {
            // The comparison uses the invariant culture and ignores case, so
            // "webexintegrationmetadatapublic" matches. A null typeName gives false.
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool IsType(ModelBase model)
        {
            // Reads model.TypeName, so a null model throws.
            return IsTypeName(model.TypeName);
        }

        public static WebexIntegrationMetadataPublic BuildFromWebexIntegrationMetadata(WebexIntegrationMetadata webexIntegrationMetadata)
        {
            // A null argument throws on the first property read. Neither Id nor TypeName is set
            // here; only the fields listed below are copied.
            return new WebexIntegrationMetadataPublic
            {
                ExternalProviderPublicId = webexIntegrationMetadata.ExternalProviderPublicId,
                ExternalProviderName = webexIntegrationMetadata.ExternalProviderName,
                ExternalProviderDescription = webexIntegrationMetadata.ExternalProviderDescription,
                AccountId = webexIntegrationMetadata.AccountId,
                MeetingIntegrationStatus = webexIntegrationMetadata.MeetingIntegrationStatus,
                CreateDate = webexIntegrationMetadata.CreateDate,
                DefaultFolderPublicId = webexIntegrationMetadata.DefaultSessionGroupPublicId,
                AcceptedImportUserGroupPublicId = webexIntegrationMetadata.AcceptedImportUserGroupPublicId,
                AlertNotificationEmailList = webexIntegrationMetadata.AlertNotificationEmailList,
                // NOTE:
                // Webex does not have concept of EnableUserMeetingFolderAndMapping and SendUnknownHostInviteEmails.
                // Hence they are left at their default of false.
                AutomaticImportType = webexIntegrationMetadata.AutomaticImportType,
                AutoShareTalmevelParticipants = webexIntegrationMetadata.AutoShareTalmevelParticipants,
                AutoShareNonTalmevelParticipants = webexIntegrationMetadata.AutoShareNonTalmevelParticipants
                // NOTE: 
                // As Webex does not support zoom like setting of LtiImportType and CustomFolderMappingOption, it is not set here.
            };
        }
    }
}
