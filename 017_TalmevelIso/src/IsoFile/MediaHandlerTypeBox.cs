/*
 * Reads the handler type and a name from a handler box payload, after FullBox has excluded the
 * version and flag bytes.
 */
using System;
using System.Text;

namespace Talmevel.Iso.IsoFile
{
    class MediaHandlerTypeBox : FullBox
    {
        public override BoxType BoxType { get { return BoxType.MediaHandlerType;} }

        public HandlerType HandlerType { get; set; }
        public string Name { get; set; }

        public override void Load(Talmevel.Iso.IsoFile.NetworkBinaryReader reader)
        {
            base.Load(reader);

            using (var stream = GetDataStream())
            using (NetworkBinaryReader dataReader = new NetworkBinaryReader(stream))
            {
                dataReader.SkipReservedBytes(sizeof(int));
                this.HandlerType = (HandlerType)dataReader.ReadUInt32();
                dataReader.SkipReservedBytes(sizeof(uint) * 3);
                // The name comes from a fixed 32-byte field, and NUL characters are trimmed from
                // both ends, so a shorter name loses its padding.
                Name = Encoding.UTF8.GetString(dataReader.ReadBytes(32)).Trim('\0');
            }
        }
    }
}
