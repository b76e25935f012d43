/*
 * A Guid-keyed model of a Zoom integration's settings, with its account and status, last
 * successful API call, default folder, import, sharing and LTI options, email and user name
 * mapping rules, and on-premises download URL rewriting. It passes its own class name to the base.
 * IsTypeName and IsType let callers recognise a model by that name, ignoring case.
 */
using System;

namespace Talmevel.Data.Public.Models
{
    public class ZoomExternalProvider : ModelBase<Guid>
    {
        /// <summary>
        /// Read once from the type, giving "ZoomExternalProvider"; the constructor passes it to the
        /// base.
        /// </summary>
        public static readonly string ClassName = typeof(ZoomExternalProvider).Name;

        public ZoomExternalProvider() : base(ClassName)
        {
        }

        public Guid PublicId { get; set; }

        public string AccountId { get; set; }

        public ExternalProviderZoomStatus Status { get; set; }

        /// <summary>
        /// Time of the last successful API call for this provider.
        /// </summary>
        public DateTime? LastSuccessfulApiCall { get; set; }

        public Guid? DefaultFolder { get; set; }

        public bool AutomaticallyGrantVideoAccessToParticipants { get; set; }

        public bool DeleteRecordingsFromZoomAfterIngestion { get; set; }

        public Guid? AllowedUserImportGroupPublicId { get; set; }

        public string AlertNotificationEmailList { get; set; }

        /// <summary>
        /// Nullable, unlike the other sharing flags, so it can be left unset.
        /// </summary>
        public bool? AutomaticallyInviteNonTalmevelParticipants { get; set; }

        public bool MapEmailsToUserNames { get; set; }

        /// <summary>
        /// The regex is paired with the transform string below. Both are stored as given, and
        /// neither is checked here.
        /// </summary>
        public string MapEmailsToUserNamesRegex { get; set; }

        public string MapEmailsToUserNamesTransform { get; set; }

        public bool EnableUserMeetingFolderAndMapping { get; set; }

        public bool SendUnknownHostInviteEmails { get; set; }

        public MeetingImportAutomaticImportType AutomaticImportType { get; set; }

        public MeetingImportLtiImportType LtiImportType { get; set; }

        public MeetingImportCustomFolderMappingOption CustomFolderMappingOption { get; set; }

        public bool AllowPerFolderLTIOverrides { get; set; }

        /// <summary>
        /// Another regex and transform pair, for the opposite mapping. Like the first pair, neither
        /// is checked here.
        /// </summary>
        public string MapUserNamesToEmailsRegex { get; set; }

        public string MapUserNamesToEmailsTransform { get; set; }

        public string ZoomUserEmail { get; set; }

        // OnPrem Zoom downloadUrl regex and transform.
        public bool OnPremZoomRecordingSupportEnabled { get; set; }
        public string OnPremZoomRecordingDownloadUrlRegex { get; set; }
        public string OnPremZoomRecordingDownloadUrlTransform { get; set; }

        public static bool IsTypeName(string typeName)
        {
            // The comparison uses the invariant culture and ignores case, so
            // "zoomexternalprovider" matches. A null typeName gives false.
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool IsType(ModelBase model)
        {
            // Reads model.TypeName, so a null model throws.
            return IsTypeName(model.TypeName);
        }
    }
}
