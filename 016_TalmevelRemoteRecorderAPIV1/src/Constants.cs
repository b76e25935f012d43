namespace Talmevel.RemoteRecorderAPI.V1
{
    /// <summary>
    /// Constants declared in Properties ot be shared between Server and Client
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// URI Endpoint for the RemoteRecorderController
        /// </summary>
        public static string ControllerEndpoint = Properties.Settings.Default.ControllerEndpoint.AbsoluteUri;

        /// <summary>
        /// URI Endpoint for the RemoteRecorderController for Desktop Recorders
        /// </summary>
        public static string WindowsRecorderControllerEndpoint = Properties.Settings.Default.WRControllerEndpoint.AbsoluteUri;
    }
}
