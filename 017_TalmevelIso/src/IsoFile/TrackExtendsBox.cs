/*
 * FullBox reporting the track extends type, with its payload kept raw.
 */
namespace Talmevel.Iso.IsoFile
{
    public class TrackExtendsBox : FullBox
    {
        public override BoxType BoxType { get { return BoxType.TrackExtends; } }
    }
}
