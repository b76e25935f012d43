/*
 * A request to update a Webex integration, which names it by ExternalProviderPublicId. Most
 * settings are nullable types, so a request can carry only some of them. Unlike the public model,
 * it has no name, account, status or create date. IsTypeName and IsType recognise a model by this
 * class's name, ignoring case.
 */
using System;

namespace Talmevel.Data.Public.Models
{
    public class WebexIntegrationMetadataUpdateRequest : ModelBase<Guid>
    {
        public static readonly string ClassName = typeof(WebexIntegrationMetadataUpdateRequest).Name;

        public Guid ExternalProviderPublicId { get; set; }

        public string ExternalProviderDescription { get; set; }

        public Guid? DefaultFolderPublicId { get; set; }

        public Guid? AcceptedImportUserGroupPublicId { get; set; }

        public string AlertNotificationEmailList { get; set; }

        public bool? EnableUserMeetingFolderAndMapping { get; set; }

        public bool? SendUnknownHostInviteEmails { get; set; }

        public MeetingImportAutomaticImportType? AutomaticImportType { get; set; }

        public bool? AutoShareTalmevelParticipants { get; set; }

        public bool? AutoShareNonTalmevelParticipants { get; set; }

        public MeetingImportCustomFolderMappingOption? CustomFolderMappingOption { get; set; }

        public static bool IsTypeName(string typeName)
        {
            // The comparison uses the invariant culture and ignores case. A null typeName gives
            // false.
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool IsType(ModelBase model)
        {
            // Passes the model's TypeName on to IsTypeName, so a null model throws.
            return IsTypeName(model.TypeName);
        }
    }
}
