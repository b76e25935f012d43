using Talmevel.Settings;

namespace Talmevel.Cloud.Common
{
    /// <summary>
    /// Values load from the legacy app config section named here; the defaults below apply when a
    /// setting is absent.
    /// </summary>
    [Talmevel.Settings.LegacyXml.FromAppConfig("Talmevel.Shared.Settings")]
    public class Settings : SettingsProvider<Settings>
    {
        public bool IsTalmevelHosted { get; protected internal set; }

        public bool EnableTracing { get; protected internal set; }

        /// <summary>
        /// Used when no region is known, as with deployed machines.
        /// </summary>
        public string FallbackAmazonRegionEndpoint { get; protected internal set; } = "us-east-1";

        public string FallbackTalmevelEnvironment { get; protected internal set; } = "deployed";

        /// <summary>
        /// Where the instance metadata service answers: the link-local address on an EC2 instance.
        /// </summary>
        public string InstanceMetadataEndpoint { get; protected internal set; } = "http://169.254.169.254";
    }
}
