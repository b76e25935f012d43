using System;
using System.Collections.Generic;
using System.IO;

namespace Talmevel.Iso.IsoFile
{
    /// <summary>
    /// The 'ftyp' box satisfies the requirements for a brand identifier, and the compatible
    /// brand identifiers, from a file type perspective. External specifications specify the
    /// usage and meaning of such 'ftyp' box(es), and the required content of any votes supporting
    /// their use. Derived specifications should use the MIME types mechanism to register new
    /// MIME parameters to mean that conforming files start with their 'ftyp' boxes: thus a
    /// different MIME type or parameter may be used to cover different 'ftyp' signalled types.
    /// </summary>
    public class FileTypeBox : IsoBox
    {
        /// <summary>
        /// Fields are written in declaration order: major brand, minor version, then compatible
        /// brands, four bytes each.
        /// </summary>
        public IsoFileBrand majorBrand;
        public uint minorVersion;
        public List<IsoFileBrand> compatibleBrands = new List<IsoFileBrand>();

        public FileTypeBox() {}

        /// <summary>
        /// The brand array is copied into a new list, so later changes to the caller's array do not
        /// reach the box.
        /// </summary>
        public FileTypeBox(IsoFileBrand majorBrand, uint version, params IsoFileBrand[] compatibleBrands)
        {
            this.majorBrand = majorBrand;
            this.minorVersion = version;
            this.compatibleBrands = new List<IsoFileBrand>(compatibleBrands);
        }

        /// <summary>
        /// Returns the box-type of the file-type box.
        /// </summary>
        /// <value>BoxType.FileType</value>
        public override BoxType BoxType { get { return BoxType.FileType; } }

        /// <summary>
        /// Populates the FileTypeBox from raw data through a reader stream.
        /// </summary>
        /// <param name="reader">File type box iso reader.</param>
        public override void Load(NetworkBinaryReader reader)
        {
            // Load starts at the payload because IsoBox.Parse has already consumed the header.
            majorBrand = (IsoFileBrand)reader.ReadUInt32();
            minorVersion = reader.ReadUInt32();

            // determine the number of entries based on the size and how much we read
            long remainingBytes = base.Size - CalculateHeaderSize(base.Size) - 8;
            // base.Size is used here because this class's Size getter would recompute from the
            // still empty brand list. Removing the header and the 8 bytes just read leaves four
            // bytes per brand: a Size of 24 with an 8-byte header leaves 24 - 8 - 8 = 8, so two
            // brands.
            for (; remainingBytes > 0; remainingBytes -= sizeof(int))
            {
                compatibleBrands.Add((IsoFileBrand)reader.ReadUInt32());
            }
        }

        /// <summary>
        /// Property overriden to calculate appropriate size of the file type box according to the
        /// compatible brand entries.
        /// </summary>
        public override long Size
        {
            get
            {
                // Size is recomputed from the brand count on every read and stored back, so adding
                // brands needs no separate update. Example: three brands give (2 + 3) * 4 = 20
                // payload bytes plus an 8-byte header, so 28.
                long size = (2 + this.compatibleBrands.Count) * sizeof(int);
                base.Size = size + CalculateHeaderSize(size);
                return base.Size;
            }
            set
            {
                base.Size = value;
            }
        }

        /// <summary>
        /// Writes the data part of the file type box to a stream.
        /// </summary>
        /// <param name="writer">The iso type writer used to write the iso-type box</param>
        public override void WriteData(NetworkBinaryWriter writer)
        {
            writer.Write((uint)this.majorBrand);
            writer.Write(minorVersion);
            foreach (IsoFileBrand brand in this.compatibleBrands)
            {
                writer.Write((uint)brand);
            }
        }
    }
}
