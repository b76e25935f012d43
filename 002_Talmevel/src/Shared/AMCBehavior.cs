using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Shared
{
    /// <summary>
    /// Disabled is pinned to 0; the provider modes follow as 1 and 2, so reordering changes stored
    /// values.
    /// </summary>
    public enum AMCBehavior
    {
        /// <summary>
        /// AudioMediaChannels structure should be empty.
        /// </summary>
        [EnumDescription("Disabled")]
        Disabled = 0,

        /// <summary>
        /// AudioMediaChannels structure should be consistent with the appropriate
        /// AudioMediaChannel configuration of any PresentationProvider that
        /// initially provides a stream layout for the session.  In addition, the
        /// perChannelVolume variables are not supported.
        /// </summary>
        [EnumDescription("Enabled")]
        ProviderEnabled,

        /// <summary>
        /// Behaves like ProviderEnabled, but
        /// AudioMediaChannel perChannelVolume provides similar control.
        /// As such, handling of presentation provider changes differs from
        /// ProviderEnabled.
        /// </summary>

        [EnumDescription("Enabled and Default")]
        ProviderDefault
    }
}
