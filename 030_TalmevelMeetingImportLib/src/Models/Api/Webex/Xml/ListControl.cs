namespace Talmevel.MeetingImport.Lib.Models.Api.Webex.Xml
{
    /// <summary>
    /// A pagination configuration.
    /// </summary>
    public class ListControl
    {
        /// <summary>
        /// The element number at which a list starts. Minimum value is 1.
        /// </summary>
        public int startFrom { get; set; }
    }
}
