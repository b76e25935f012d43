/*
 * Reads a video sample entry and then the AVC configuration box nested inside its payload.
 */
using System.IO;

namespace Talmevel.Iso.IsoFile
{
    public class AVCSampleEntryBox : VideoSampleEntryBox
    {
        public override BoxType BoxType { get { return BoxType.AVCSampleEntry; } }

        public AVCConfigurationBox AVCConfigurationBox { get; set; }

        public override void Load(Talmevel.Iso.IsoFile.NetworkBinaryReader reader)
        {
            base.Load(reader);

            using (MemoryStream stream = GetDataStream())
            {
                // Skip the fixed video sample entry fields that come before the
                // codec configuration box.
                stream.Seek(78, SeekOrigin.Begin);
                // The 78 skipped bytes are the fields VideoSampleEntryBox reads:
                // 6+2+16+2+2+4+4+4+2+32+2+2.
                using (NetworkBinaryReader dataReader = new NetworkBinaryReader(stream))
                {
                    // Parse consumes only the nested header and picks the registered class; if the
                    // nested box is of another type the cast gives null and the next call throws.
                    this.AVCConfigurationBox = IsoBox.Parse(dataReader) as AVCConfigurationBox;
                    this.AVCConfigurationBox.Load(dataReader);
                }
            }
        }
    }
}
