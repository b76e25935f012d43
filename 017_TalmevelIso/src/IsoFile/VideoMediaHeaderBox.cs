/*
 * Media header subclass that reports the video media header type instead.
 */
namespace Talmevel.Iso.IsoFile
{
    public class VideoMediaHeaderBox : MediaHeaderBox
    {
        public override BoxType BoxType { get { return BoxType.VideoMediaHeader; } }
    }
}
