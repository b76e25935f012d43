/*
 * Decodes the fixed fields of an audio sample entry from the payload that the base Load copied
 * into Data. A separate in-memory reader does the decoding, so the outer stream position is
 * unaffected.
 */
namespace Talmevel.Iso.IsoFile
{
    public class AudioSampleEntryBox : UnspecifiedIsoBox
    {
        public ushort DataReferenceIndex { get; set; }
        public ushort ChannelCount { get; set; }
        public ushort SampleSize { get; set; }
        public double SampleRate { get; set; }

        public override void Load(NetworkBinaryReader reader)
        {
            base.Load(reader);

            // parse out the rest of the values in an in-memory reader
            using (var stream = GetDataStream())
            using (NetworkBinaryReader dataReader = new NetworkBinaryReader(stream))
            {
                // 6 reserved bytes  
                dataReader.SkipReservedBytes(6);
                // Read at offset 6, just after the reserved bytes; the channel count follows at
                // offset 16.
                DataReferenceIndex = dataReader.ReadUInt16();
                dataReader.SkipReservedBytes(sizeof(uint) * 2);
                ChannelCount = dataReader.ReadUInt16();
                SampleSize = dataReader.ReadUInt16();
                dataReader.SkipReservedBytes(sizeof(ushort) * 2); // pre_defined and reserved
                // The rate is 16.16 fixed point: 0xAC440000 / 65536 gives 44100.0.
                SampleRate = dataReader.ReadUInt32() / 65536.0;
            }
        }
    }
}
