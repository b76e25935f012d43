/*
 * Media header subclass that reports the sound media header type instead.
 */
namespace Talmevel.Iso.IsoFile
{
    public class SoundMediaHeaderBox : MediaHeaderBox
    {
        public override BoxType BoxType { get { return BoxType.SoundMediaHeader; } }
    }
}
