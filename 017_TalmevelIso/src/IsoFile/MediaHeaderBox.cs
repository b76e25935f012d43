/*
 * FullBox that reports the media header type; its payload stays raw bytes.
 */
namespace Talmevel.Iso.IsoFile
{
    public class MediaHeaderBox : FullBox
    {
        public override BoxType BoxType { get { return BoxType.MediaHeader; } }
    }
}
