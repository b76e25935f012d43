/*
 * Parses an AVC decoder configuration payload into profile, level and one parameter-set blob each
 * for SPS and PPS. Load first lets the base class copy the whole payload into Data, then reads
 * fields through a separate in-memory reader, so the outer reader moves by exactly the box
 * payload.
 */
namespace Talmevel.Iso.IsoFile
{
    public class AVCConfigurationBox : UnspecifiedIsoBox
    {
        public override BoxType BoxType{get { return base.BoxType; }}

        public byte Profile { get; set; }
        public byte Level { get; set; }

        public byte[] SPSData { get; set; }
        public byte[] PPSData { get; set; }

        public override void Load(NetworkBinaryReader reader)
        {
            base.Load(reader);

            using (var stream = GetDataStream())
            using (var dataReader = new NetworkBinaryReader(stream))
            {
                dataReader.ReadByte(); // Ignore the version
                this.Profile = dataReader.ReadByte();
                dataReader.ReadByte(); // Ignore profile compatibility field
                this.Level = dataReader.ReadByte();                
                byte NALUnitLength = dataReader.ReadByte();

                NALUnitLength &= 0x03; // Grab the last 2 bits

                byte numSPS = dataReader.ReadByte();
                // Only the low five bits count: a byte of 0xE1 gives 1.
                numSPS &= 0x1F; // Grab the last 5 bits
                // Each length is a big-endian 16-bit count, and exactly that many following bytes
                // become the blob.
                ushort spsLength = dataReader.ReadUInt16();
                this.SPSData = dataReader.ReadBytes(spsLength);

                byte numPPS = dataReader.ReadByte();
                numPPS &= 0x1F; // Grab the last 5 bits
                ushort ppsLength = dataReader.ReadUInt16();
                this.PPSData = dataReader.ReadBytes(ppsLength);
            }
        }
    }
}
