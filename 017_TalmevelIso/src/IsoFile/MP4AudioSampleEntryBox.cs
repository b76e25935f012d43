/*
 * Audio sample entry whose type and parsing both come unchanged from AudioSampleEntryBox and
 * Parse.
 */
namespace Talmevel.Iso.IsoFile
{
    public class MP4AudioSampleEntryBox : AudioSampleEntryBox
    {
        public override BoxType BoxType
        {
            get { return base.BoxType; }
        }

        public override void Load(NetworkBinaryReader reader)
        {
            base.Load(reader);
        }
    }
}
