using System.IO;

namespace Talmevel.Iso.IsoFile
{
    /// <summary>
    /// The 'wma ' audio sample entry: the audio sample entry fields, then a 'wfex' box holding a
    /// WAVEFORMATEX structure (little-endian, as Windows lays it out) and its extra codec data.
    /// </summary>
    public class WMASampleEntryBox : AudioSampleEntryBox
    {
        public override BoxType BoxType { get { return BoxType.WMASampleEntry; } }

        public ushort FormatTag { get; set; }
        public uint SamplesPerSec { get; set; }
        public ushort BlockAlign { get; set; }
        public ushort BitsPerSample { get; set; }
        public byte[] PrivateData { get; set; }

        public override void Load(NetworkBinaryReader reader)
        {
            base.Load(reader);

            using (MemoryStream stream = GetDataStream())
            {
                // Skip the fixed audio sample entry fields that come before the 'wfex' box.
                stream.Seek(28, SeekOrigin.Begin);
                using (NetworkBinaryReader dataReader = new NetworkBinaryReader(stream))
                {
                    var waveFormatEx = (UnspecifiedIsoBox)IsoBox.Parse(dataReader);
                    waveFormatEx.Load(dataReader);

                    using (var waveStream = waveFormatEx.GetDataStream())
                    using (var waveReader = new BinaryReader(waveStream))
                    {
                        this.FormatTag = waveReader.ReadUInt16();
                        waveReader.ReadUInt16(); // Channels, as in the sample entry
                        this.SamplesPerSec = waveReader.ReadUInt32();
                        waveReader.ReadUInt32(); // AverageBytesPerSec
                        this.BlockAlign = waveReader.ReadUInt16();
                        this.BitsPerSample = waveReader.ReadUInt16();
                        ushort extraSize = waveReader.ReadUInt16();
                        this.PrivateData = waveReader.ReadBytes(extraSize);
                    }
                }
            }
        }
    }
}
