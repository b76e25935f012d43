/*
 * Defines bit flags naming where a view or download came from, so several sources fit in one int
 * through bitwise OR. Each named source owns a single bit, from 1 up to 1048576 (bit 20). None is
 * the empty set, and All sets every bit below the sign bit. The EnumDescription text sits beside
 * the DataContract member name of each value.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Shared
{
    /// <summary>
    /// Types
    /// </summary>
    [Serializable]
    [DataContract]
    [Flags]
    public enum InvocationType
    {
        /// <summary>
        /// Zero holds no bits, so a test such as (value &amp; None) != 0 is never true; compare
        /// with == None to find an unset or unknown source.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = "Invocation type was null or unknown (should be excluded from counting)")]
        None = 0,

        [EnumMember]
        [EnumDescription(Description = "Video podcast was downloaded")]
        VideoPodcastDownload = 1,

        [EnumMember]
        [EnumDescription(Description = "Audio podcast was downloaded")]
        AudioPodcastDownload = 2,

        /// <summary>
        /// Streaming and syndicated podcast sources take bits 2 to 5, so VideoPodcastStreaming |
        /// AudioPodcastStreaming gives 4 | 8 = 12.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = "Video podcast was streamed (through the CDN on hosted) (requires log parsing)")]
        VideoPodcastStreaming = 4,

        [EnumMember]
        [EnumDescription(Description = "Audio podcast was streamed (through the CDN on hosted) (requires log parsing)")]
        AudioPodcastStreaming = 8,

        [EnumMember]
        [EnumDescription(Description = "Video podcast was downloaded via RSS or iTunes library (requires log parsing)")]
        VideoPodcastSyndicated = 16,

        [EnumMember]
        [EnumDescription(Description = "Audio podcast was downloaded via RSS or iTunes library (requires log parsing)")]
        AudioPodcastSyndicated = 32,

        /// <summary>
        /// WebViewer | EmbedViewer gives 64 | 128 = 192, and masking 192 with WebViewer gives back
        /// 64.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = "View came from the WebUI with its own JavaScript analytics")]
        WebViewer = 64,

        [EnumMember]
        [EnumDescription(Description = "View came from an embed player streaming with its own JavaScript analytics")]
        EmbedViewer = 128,

        [EnumMember]
        [EnumDescription(Description = "View came from a iOS app with its own analytics reporting")]
        MobileApplication = 256,

        /// <summary>
        /// Each broadcast source is its own bit rather than a modifier: WebViewer is 64 while
        /// WebViewerBroadcast is 512. A mask meant to select live views must therefore OR together
        /// each broadcast member.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = "View came from the web viewer for a live broadcast")]
        WebViewerBroadcast = 512,

        [EnumMember]
        [EnumDescription(Description = "View came from the tablet viewer for the viewing of a downloaded session. A span will be reported for the full duration of the delivery after it has been fully downloaded.")]
        TabletDownload = 1024,

        [EnumMember]
        [EnumDescription(Description = "View came from a mobile device directly streaming an HLS broadcast without the web viewer")]
        MobileWebBroadcast = 2048,

        [EnumMember]
        [EnumDescription(Description = "View came from an embed player streaming an HLS broadcast")]
        EmbedBroadcast = 4096,

        [EnumMember]
        [EnumDescription(Description = "View came from a iOS app for a live broadcast with its own analytics reporting")]
        MobileApplicationBroadcast = 8192,

        [EnumMember]
        [EnumDescription(Description = "View came from an Android app with its own analytics reporting")]
        AndroidApplication = 16384,

        [EnumMember]
        [EnumDescription(Description = "View came from an Android app for a live broadcast with its own analytics reporting")]
        AndroidApplicationBroadcast = 32768,

        /// <summary>
        /// This member and the four podcast streaming and syndicated members are the five whose
        /// descriptions say log parsing is required; their OR is 4 + 8 + 16 + 32 + 65536 = 65596.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = "View came from a media URL embedded via OpenGraph or Twitter Cards metadata on Viewer.aspx (requires log parsing)")]
        SocialEmbed = 65536,

        [EnumMember]
        [EnumDescription(Description = "View came from Preview Mode panel")]
        VideoPreview = 131072,

        [EnumMember]
        [EnumDescription(Description = "View came from a broadcast in Preview Mode panel")]
        VideoPreviewBroadcast = 262144,

        [EnumMember]
        [EnumDescription(Description = "View came from the React Native mobile app")]
        ReactNativeMobile = 524288,

        [EnumMember]
        [EnumDescription(Description = "View came from a broadcast in the React Native mobile app")]
        ReactNativeMobileBroadcast = 1048576,

        /// <summary>
        /// Int32.MaxValue is 0x7FFFFFFF, so All also sets bits 21 to 30, which no member owns. As a
        /// result, (x &amp; All) == x holds for any non-negative x, but All differs from the OR of
        /// the named members, which is 2097151.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = "All invocation types")]
        All = Int32.MaxValue,
    }
}
