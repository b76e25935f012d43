/*
 * Holds one Webex service type name as a plain string.
 */
namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Xml
{
    public class ServiceTypes
    {
        public string serviceType { get; set; }
    }
}
