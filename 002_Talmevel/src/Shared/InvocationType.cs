using System;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Shared
{
    /// <summary>
    /// An enum corresponding to different types of viewings
    /// </summary>
    [DataContract]
    [Serializable]
    [Flags]
    public enum InvocationType
    {
        #region Values

        /// <summary>
        /// Invocation type was null or unknown
        /// </summary>
        [EnumMember, EnumDescription(Description = "Invocation type was null or unknown (should be excluded from counting)")]
        None = 0x0, // 0

        /// <summary>
        /// Video podcast download
        /// </summary>
        [EnumMember, EnumDescription(Description = "Video podcast was downloaded")]
        VideoPodcastDownload = 0x1, // 1

        /// <summary>
        /// Audio podcast download
        /// </summary>
        [EnumMember, EnumDescription(Description = "Audio podcast was downloaded")]
        AudioPodcastDownload = 0x2, // 2

        /// <summary>
        /// Video podcast stream type
        /// </summary>
        [EnumMember, EnumDescription(Description = "Video podcast was streamed (through the CDN on hosted) (requires log parsing)")]
        VideoPodcastStreaming = 0x4, // 4

        /// <summary>
        /// Audio podcast stream type
        /// </summary>
        [EnumMember, EnumDescription(Description = "Audio podcast was streamed (through the CDN on hosted) (requires log parsing)")]
        AudioPodcastStreaming = 0x8, // 8

        /// <summary>
        /// Video podcast syndication
        /// </summary>
        [EnumMember, EnumDescription(Description = "Video podcast was downloaded via RSS or iTunes library (requires log parsing)")]
        VideoPodcastSyndicated = 0x10, // 16

        /// <summary>
        /// Audio podcast syndication
        /// </summary>
        [EnumMember, EnumDescription(Description = "Audio podcast was downloaded via RSS or iTunes library (requires log parsing)")]
        AudioPodcastSyndicated = 0x20, // 32

        /// <summary>
        /// Viewer with own analytics
        /// </summary>
        [EnumMember, EnumDescription(Description = "View came from the WebUI with its own JavaScript analytics")]
        WebViewer = 0x40, // 64

        /// <summary>
        /// Embed player with own analytics
        /// </summary>
        [EnumMember, EnumDescription(Description = "View came from an embed player streaming with its own JavaScript analytics")]
        EmbedViewer = 0x80, // 128

        /// <summary>
        /// Mobile device
        /// </summary>
        [EnumMember, EnumDescription(Description = "View came from a iOS app with its own analytics reporting")]
        MobileApplication = 0x100, // 256

        /// <summary>
        /// Live viewer
        /// </summary>
        [EnumMember, EnumDescription(Description = "View came from the web viewer for a live broadcast")]
        WebViewerBroadcast = 0x200, // 512

        /// <summary>
        /// Tablet download viewer
        /// </summary>
        [EnumMember, EnumDescription(Description = "View came from the tablet viewer for the viewing of a downloaded session. A span will be reported for the full duration of the delivery after it has been fully downloaded.")]
        TabletDownload = 0x400, // 1024

        /// <summary>
        /// View via mobile device browser
        /// </summary>
        [EnumMember, EnumDescription(Description = "View came from a mobile device directly streaming an HLS broadcast without the web viewer")]
        MobileWebBroadcast = 0x800, // 2048

        /// <summary>
        /// View via embed player broadcast
        /// </summary>
        [EnumMember, EnumDescription(Description = "View came from an embed player streaming an HLS broadcast")]
        EmbedBroadcast = 0x1000, // 4096

        /// <summary>
        /// Live viewer
        /// </summary>
        [EnumMember, EnumDescription(Description = "View came from a iOS app for a live broadcast with its own analytics reporting")]
        MobileApplicationBroadcast = 0x2000, // 8192

        /// <summary>
        /// Android device
        /// </summary>
        [EnumMember, EnumDescription(Description = "View came from an Android app with its own analytics reporting")]
        AndroidApplication = 0x4000, // 16384

        /// <summary>
        /// Live viewer
        /// </summary>
        [EnumMember, EnumDescription(Description = "View came from an Android app for a live broadcast with its own analytics reporting")]
        AndroidApplicationBroadcast = 0x8000, // 32768

        /// <summary>
        /// View from social media
        /// </summary>
        [EnumMember, EnumDescription(Description = "View came from a media URL embedded via OpenGraph or Twitter Cards metadata on Viewer.aspx (requires log parsing)")]
        SocialEmbed = 0x10000, // 65536

        /// <summary>
        /// All Viewings
        /// </summary>
        [EnumMember, EnumDescription(Description = "All invocation types")]
        All = 0x7FFFFFFF //2147483647
        #endregion
    }
}
