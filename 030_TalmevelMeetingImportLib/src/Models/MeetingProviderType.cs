/*
 * Meeting platforms the import distinguishes; Unknown is the default.
 */
namespace Talmevel.MeetingImport.Lib.Models
{
    public enum MeetingProviderType
    {
        Unknown,
        Zoom,
        Webex,
        Teams
    }
}
