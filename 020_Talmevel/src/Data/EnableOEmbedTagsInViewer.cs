using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    /// <summary>
    /// Indicates whether we should include oEmbed metadata tags in session viewer pages.
    /// </summary>
    public enum EnableOEmbedTagsInViewer
    {
        /// <summary>
        /// Zero is the enum's default, so an unset value means no oEmbed tags.
        /// </summary>
        [EnumDescription("Do not annotate viewer pages with oEmbed tags")]
        None = 0,

        [EnumDescription("Enable oEmbed metadata link for public sessions only")]
        PublicOnly = 1,

        /// <summary>
        /// Explicit numbers keep each choice's value fixed if members are reordered.
        /// </summary>
        [EnumDescription("Enable oEmbed metadata link for all sessions")]
        All = 2
    }

}
