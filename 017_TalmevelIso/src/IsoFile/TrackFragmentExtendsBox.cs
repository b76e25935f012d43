/*
 * Reads a smooth streaming fragment's absolute time and duration from its payload and keeps the
 * payload in step with them. Load takes 32-bit unsigned values from version 0 and 64-bit values
 * from version 1. The constructor and both setters call SyncData, which rebuilds the payload as
 * version 1 and resets the box size. Load assigns the fields directly, so a loaded box keeps its
 * payload as read.
 */
using System;
using System.IO;

namespace Talmevel.Iso.IsoFile
{
    /// <summary>
    /// The smooth streaming 'tfxd' uuid box in a 'traf': the absolute time and duration of the
    /// fragment, as 64-bit values in version 1 and 32-bit values in version 0.
    /// </summary>
    public class TrackFragmentExtendsBox : FullBox
    {
        public static readonly Guid UuidType = new Guid("6d1d9b05-42d5-44e6-80e2-141daff757b2");

        private long absoluteTime;
        private long duration;

        public TrackFragmentExtendsBox()
        {
            SyncData();
        }

        public override BoxType BoxType { get { return BoxType.Uuid; } }

        public override Guid ExtendedType { get { return UuidType; } }

        public long AbsoluteTime
        {
            get { return this.absoluteTime; }
            set { this.absoluteTime = value; SyncData(); }
        }

        public long Duration
        {
            get { return this.duration; }
            set { this.duration = value; SyncData(); }
        }

        public override void Load(NetworkBinaryReader reader)
        {
            base.Load(reader);

            using (var stream = GetDataStream())
            using (var dataReader = new NetworkBinaryReader(stream))
            {
                // Reading uint keeps version 0 values above int.MaxValue positive once widened to
                // long.
                this.absoluteTime = Version == 1 ? dataReader.ReadInt64() : dataReader.ReadUInt32();
                this.duration = Version == 1 ? dataReader.ReadInt64() : dataReader.ReadUInt32();
            }
        }

        /// <summary>Lays the values out as a version 1 payload.</summary>
        private void SyncData()
        {
            using (var stream = new MemoryStream())
            using (var writer = new NetworkBinaryWriter(stream))
            {
                // The version byte and the three flag bytes lead the payload, so a rebuilt payload
                // is always version 1, whatever Version was loaded.
                writer.Write((byte)1);
                writer.Write(Flags, 0, 3);
                writer.Write(this.absoluteTime);
                writer.Write(this.duration);
                writer.Flush();
                Data = stream.ToArray();
            }
            base.Size = CalculateHeaderSize(Data.Length) + Data.Length;
        }
    }
}
