/*
 * Pairs a horizontal and a vertical alignment; Center() builds the centered pair, and the empty
 * constructor leaves both enums at their default values.
 */
namespace Talmevel.Media.Layout
{
    public class Align
    {
        public HorizontalAlign Horizontal;
        public VerticalAlign Vertical;

        public Align()
        {
        }

        public Align(HorizontalAlign horizontal, VerticalAlign vertical)
        {
            Horizontal = horizontal;
            Vertical = vertical;
        }

        public static Align Center()
        {
            return new Align(HorizontalAlign.Center, VerticalAlign.Center);
        }
    }
}
