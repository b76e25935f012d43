/*
 * Recipients of remote recorder notifications; ACL (2) is labeled as the remote recorder
 * administrators.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    public enum RemoteRecorderNotificationRecpient
    {
        [EnumDescription("Site Administrators")]
        Admins = 0,

        [EnumDescription("Mailing List")]
        MailingList = 1,

        [EnumDescription("Remote Recorder Administrators")]
        ACL = 2,
    }
}
