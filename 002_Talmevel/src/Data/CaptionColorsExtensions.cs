/*
 * Maps each caption color scheme to CSS values for styling captions: text color, background,
 * docked border and background, overlay opacity and text shadow. Each method switches on the
 * scheme. Enum values that are not listed fall into the default branch and share it with one named
 * scheme, and which scheme that is differs from method to method.
 */
namespace Talmevel.Data
{
    public static class CaptionColorsExtensions
    {
        public static string TextColor(this CaptionColors colors)
        {
            switch (colors)
            {
                case CaptionColors.LightOnDark:
                case CaptionColors.LightWithShadow:
                    return "#ffffff";
                case CaptionColors.DarkOnLight:
                default:
                    return "#464646";
            }
        }

        public static string BackgroundColor(this CaptionColors colors)
        {
            switch (colors)
            {
                case CaptionColors.LightOnDark:
                    return "#000000";
                case CaptionColors.DarkOnLight:
                    return "#ffffff";
                case CaptionColors.LightWithShadow:
                default:
                    return "transparent";
            }
        }

        public static string DockedCaptionBorderColor(this CaptionColors colors)
        {
            switch (colors)
            {
                case CaptionColors.LightOnDark:
                    return "#000000";
                case CaptionColors.DarkOnLight:
                    return "#f5f5f5";
                case CaptionColors.LightWithShadow:
                default:
                    // For the shadow scheme and unlisted values, the border takes the same value
                    // as the docked background, so border and background match.
                    return colors.DockedCaptionBackgroundColor();
            }
        }

        public static string DockedCaptionBackgroundColor(this CaptionColors colors)
        {
            // Only the shadow scheme swaps its transparent background for a solid one when docked.
            // Every other value reuses BackgroundColor, which gives unlisted values transparent.
            if (colors != CaptionColors.LightWithShadow)
            {
                return colors.BackgroundColor();
            }

            return "#000000";
        }

        public static double OverlayOpacity(this CaptionColors colors)
        {
            switch (colors)
            {
                case CaptionColors.LightOnDark:
                    // Opacity is a fraction of 1; the shadow scheme and unlisted values stay fully
                    // opaque.
                    return 0.80;
                case CaptionColors.DarkOnLight:
                    return 0.9;
                case CaptionColors.LightWithShadow:
                default:
                    return 1;
            }
        }

        public static string TextShadow(this CaptionColors colors)
        {
            switch (colors)
            {
                case CaptionColors.LightOnDark:
                case CaptionColors.DarkOnLight:
                    return "none";
                default:
                    // This is a CSS text-shadow value: 1px right, 1px down, 4px blur. The two
                    // solid-background schemes get none, and every other value gets this shadow.
                    return "1px 1px 4px #000000";
            }
        }
    }
}
