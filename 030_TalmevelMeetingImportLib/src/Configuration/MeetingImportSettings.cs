using Talmevel.Settings;

namespace Talmevel.MeetingImport.Lib.Configuration
{
    /// <summary>
    /// Where the meeting services live. Read from the "Talmevel.MeetingImport.Lib.Configuration" section of the
    /// settings file and its OVERRIDE_ variables; the defaults are the services' public addresses.
    /// </summary>
    public class MeetingImportSettings : SettingsProvider<MeetingImportSettings>
    {
        public string ZoomApiUrl { get; private set; } = "https://api.zoom.us/";

        public string ZoomOAuthTokenUrl { get; private set; } = "https://zoom.us/oauth/token";

        public string WebexApiUrl { get; private set; } = "https://webexapis.com";

        /// <summary>
        /// The Webex XML service of a site; {0} is the site name.
        /// </summary>
        public string WebexXmlServiceUrl { get; private set; } = "https://{0}.webex.com/WBXService/XMLService";

        public string MicrosoftGraphApiUrl { get; private set; } = "https://graph.microsoft.com";

        public string MicrosoftLoginUrl { get; private set; } = "https://login.microsoftonline.com";
    }
}
