using System.IO;

namespace Talmevel.Iso.IsoFile
{
    /// <summary>
    /// The 'vc-1' video sample entry: the video sample entry fields, then a 'dvc1' box.
    /// </summary>
    public class VC1SampleEntryBox : VideoSampleEntryBox
    {
        public override BoxType BoxType { get { return BoxType.VC1SampleEntry; } }

        public VC1SpecificBox VC1SpecificBox { get; set; }

        public override void Load(NetworkBinaryReader reader)
        {
            base.Load(reader);

            using (MemoryStream stream = GetDataStream())
            {
                // Skip the fixed video sample entry fields that come before the codec box.
                stream.Seek(78, SeekOrigin.Begin);
                using (NetworkBinaryReader dataReader = new NetworkBinaryReader(stream))
                {
                    this.VC1SpecificBox = IsoBox.Parse(dataReader) as VC1SpecificBox;
                    this.VC1SpecificBox.Load(dataReader);
                }
            }
        }
    }

    /// <summary>
    /// The 'dvc1' box: profile, level and flags in 3 bytes, a 4 byte frame rate, then the
    /// sequence header (and entry point) that a manifest carries as codec private data.
    /// </summary>
    public class VC1SpecificBox : UnspecifiedIsoBox
    {
        private const int fixedFieldsSize = 7;

        public override BoxType BoxType { get { return BoxType.VC1Specific; } }

        public byte[] PrivateData { get; set; }

        public override void Load(NetworkBinaryReader reader)
        {
            base.Load(reader);

            this.PrivateData = new byte[Data.Length - fixedFieldsSize];
            System.Array.Copy(Data, fixedFieldsSize, this.PrivateData, 0, this.PrivateData.Length);
        }
    }
}
