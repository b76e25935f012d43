/*
 * Decodes the fixed fields of a video sample entry from the payload that the base Load copied into
 * Data. It reads 78 bytes through a separate in-memory reader, and AVCSampleEntryBox relies on
 * that count when it seeks past these fields.
 */
using System;
using System.Text;

namespace Talmevel.Iso.IsoFile
{
    public class VideoSampleEntryBox : UnspecifiedIsoBox
    {
        public ushort DataReferenceIndex { get; set; }
        public ushort Width { get; set; }
        public ushort Height { get; set; }
        public double HorizontalDpi { get; set; }
        public double VerticalDpi { get; set; }
        public ushort FrameCount { get; set; }
        public string CompressorName { get; set; }
        public ushort Depth { get; set; }
        public short PreDefined { get; set; }

        public override void Load(NetworkBinaryReader reader)
        {
            base.Load(reader);

            // parse out the rest of the values in an in-memory reader
            using (var stream = GetDataStream())
            using (NetworkBinaryReader dataReader = new NetworkBinaryReader(stream))
            {
                // 6 reserved bytes  
                dataReader.SkipReservedBytes(6);
                DataReferenceIndex = dataReader.ReadUInt16();
                dataReader.SkipReservedBytes(16);
                Width = dataReader.ReadUInt16();
                Height = dataReader.ReadUInt16();
                // Resolutions are 16.16 fixed point: 0x00480000 / 65536 gives 72.0.
                HorizontalDpi = dataReader.ReadUInt32() / 65536.0;
                VerticalDpi = dataReader.ReadUInt32() / 65536.0;
                dataReader.SkipReservedBytes(4);
                FrameCount = dataReader.ReadUInt16();
                // A fixed 32-byte name field, trimmed of NUL characters at both ends.
                CompressorName = Encoding.UTF8.GetString(dataReader.ReadBytes(32)).Trim('\0');
                Depth = dataReader.ReadUInt16();
                PreDefined = dataReader.ReadInt16();
            }
        }
    }
}
