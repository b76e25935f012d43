/*
 * A partial update to a Zoom integration's settings. Every value type is nullable and the strings
 * may be null, so a request can set only some fields. It has no account, status, token or
 * on-premises fields, so those are not changed through it. IsTypeName and IsType recognise a model
 * by this class's name, ignoring case.
 */
using System;

namespace Talmevel.Data.Public.Models
{
    public class ZoomExternalProviderUpdate : ModelBase<Guid>
    {
        public Guid? DefaultFolder { get; set; }

        public bool? AutomaticallyGrantVideoAccessToParticipants { get; set; }

        public bool? DeleteRecordingsFromZoomAfterIngestion { get; set; }

        public Guid? AllowedUserImportGroupPublicId { get; set; }

        public string AlertNotificationEmailList { get; set; }

        public bool? AutomaticallyInviteNonTalmevelParticipants { get; set; }

        public bool? MapEmailsToUserNames { get; set; }

        public string MapEmailsToUserNamesRegex { get; set; }

        public string MapEmailsToUserNamesTransform { get; set; }

        public bool? EnableUserMeetingFolderAndMapping { get; set; }

        public bool? SendUnknownHostInviteEmails { get; set; }

        public MeetingImportAutomaticImportType? AutomaticImportType { get; set; }

        public MeetingImportLtiImportType? LtiImportType { get; set; }

        public MeetingImportCustomFolderMappingOption? CustomFolderMappingOption { get; set; }

        public bool? AllowPerFolderLTIOverrides { get; set; }

        public string MapUserNamesToEmailsRegex { get; set; }

        public string MapUserNamesToEmailsTransform { get; set; }

        /// <summary>
        /// ClassName is a static field, so it is set before any instance is built, even though it
        /// is declared further down.
        /// </summary>
        public ZoomExternalProviderUpdate() : base(ClassName)
        {
        }

        /// <summary>
        /// Read once from the type, giving "ZoomExternalProviderUpdate".
        /// </summary>
        public static readonly string ClassName = typeof(ZoomExternalProviderUpdate).Name;

        public static bool IsTypeName(string typeName)
        {
            // The comparison uses the invariant culture and ignores case. A null typeName gives
            // false.
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool IsType(ModelBase model)
        {
            // Reads model.TypeName, so a null model throws.
            return IsTypeName(model.TypeName);
        }
    }
}
