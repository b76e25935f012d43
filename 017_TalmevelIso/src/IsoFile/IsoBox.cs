using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Reflection;

namespace Talmevel.Iso.IsoFile
{
    /// <summary>
    /// The root of the iso box, inherited by all boxes.
    /// </summary>
    public abstract class IsoBox
    {
        #region class members
        /// <summary>
        /// Maps box types to parameterless constructors; Parse falls back to UnspecifiedIsoBox for
        /// any type not listed.
        /// </summary>
        private static Dictionary<BoxType, ConstructorInfo> officialSubClasses = new Dictionary<BoxType, ConstructorInfo>();
        /// <summary>
        /// uuid boxes are matched by their 16-byte extended type instead of the box type.
        /// </summary>
        private static Dictionary<Guid, ConstructorInfo> extendedSubClasses = new Dictionary<Guid, ConstructorInfo>();
        /// <summary>
        /// Set when the header used the 64-bit size form, so a rewrite keeps that form and header
        /// sizes count the extra 8 bytes even when the size would fit in 32 bits.
        /// </summary>
        private bool hasLargeSize;
        #endregion

        #region constructor
        /// <summary>
        /// Each type may be added only once: Dictionary.Add throws on a duplicate key, which fails
        /// type initialization and makes every later use of IsoBox throw
        /// TypeInitializationException. Each registered class needs a public parameterless
        /// constructor, since GetConstructor returns null otherwise.
        /// </summary>
        static IsoBox()
        {
            officialSubClasses.Add(BoxType.Movie, typeof(MovieBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.MovieExtends, typeof(MovieExtendsBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.MovieFragment, typeof(MovieFragmentBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.TrackFragment, typeof(TrackFragmentBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.Track, typeof(TrackBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.TrackMediaInfo, typeof(TrackMediaInfoBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.MediaInfoContainer, typeof(MediaInfoContainerBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.SampleTable, typeof(SampleTableBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.MovieFragmentHeader, typeof(MovieFragmentHeaderBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.TrackFragmentHeader, typeof(TrackFragmentHeaderBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.TrackRun, typeof(TrackRunBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.FileType, typeof(FileTypeBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.MediaHeader, typeof(MediaHeaderBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.VideoMediaHeader, typeof(VideoMediaHeaderBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.SoundMediaHeader, typeof(SoundMediaHeaderBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.TrackExtends, typeof(TrackExtendsBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.TrackHeader, typeof(TrackHeaderBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.SampleEntry, typeof(SampleEntryBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.MediaHandlerType, typeof(MediaHandlerTypeBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.VC1Specific, typeof(VC1SpecificBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.AVCConfiguration, typeof(AVCConfigurationBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.MovieFragmentRandomAccess, typeof(MovieFragmentRandomAccessBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.TrackFragmentRandomAccess, typeof(TrackFragmentRandomAccessBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.MovieFragmentRandomAccessOffset, typeof(MovieFragmentRandomAccessOffsetBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.VC1SampleEntry, typeof(VC1SampleEntryBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.AVCSampleEntry, typeof(AVCSampleEntryBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.WMASampleEntry, typeof(WMASampleEntryBox).GetConstructor(Type.EmptyTypes));
            officialSubClasses.Add(BoxType.MP4AudioSampleEntry, typeof(MP4AudioSampleEntryBox).GetConstructor(Type.EmptyTypes));
            extendedSubClasses.Add(IsmBox.UuidType, typeof(IsmBox).GetConstructor(Type.EmptyTypes));
            extendedSubClasses.Add(TrackFragmentExtendsBox.UuidType, typeof(TrackFragmentExtendsBox).GetConstructor(Type.EmptyTypes));
        }
        #endregion

        #region abstract functions
        /// <summary>Writes the payload of the box to the stream.</summary>
        /// <param name="writer">Endian stream writer</param>
        public abstract void WriteData(NetworkBinaryWriter writer);

        /// <summary>Populates the box with the data from the binary reader.</summary>
        /// <param name="reader">Endian stream reader.</param>
        /// <remarks>
        /// The header of the box is read in the static Parse function, so Load is only responsible
        /// for reading the payload of the box.
        /// </remarks>
        public abstract void Load(NetworkBinaryReader reader);
        #endregion

        #region main functions
        /// <summary>Parses the next iso box from the stream.</summary>
        /// <param name="reader">Endian stream reader</param>
        public static IsoBox Parse(NetworkBinaryReader reader)
        {
            // Parse reads only the header: size, type, an optional 64-bit size and an optional
            // 16-byte uuid. The caller must call Load on the result to consume the payload, or the
            // reader stays at the start of the payload.
            IsoBox isoBox = null;

            // read header
            long boxSize = reader.ReadUInt32();
            BoxType boxType = (BoxType)reader.ReadUInt32();

            // if the box has size 1, then the actual size follows as a 64bit integer
            long largeboxsize = 0;
            // A 32-bit size of 1 means the real size follows as 64 bits. A size of 0 is kept as is
            // and marks an unbounded box, for which DataSize reports 0.
            if (boxSize == 1)
            {
                largeboxsize = reader.ReadInt64();
                boxSize = largeboxsize;
            }

            isoBox = new UnspecifiedIsoBox();

            // If the box is an official registered class, use the corresponding class
            if (officialSubClasses.ContainsKey(boxType))
            {
                // The registered type replaces the UnspecifiedIsoBox fallback; unknown types keep
                // raw payload handling.
                isoBox = (IsoBox)officialSubClasses[boxType].Invoke(null);
            }

            // if it is not, check to see if it's a UUID extended box
            else if (boxType == BoxType.Uuid)
            {
                // The first three GUID fields are read as 32- and 16-bit integers to match the
                // order WriteHeader writes them in; the last eight bytes are taken as they are.
                Guid extendedType = new Guid(reader.ReadInt32(), reader.ReadInt16(), reader.ReadInt16(), reader.ReadBytes(8));

                // check to see if the extended box has a known class
                if (extendedSubClasses.ContainsKey(extendedType))
                {
                    isoBox = (IsoBox)extendedSubClasses[extendedType].Invoke(null);
                }

                // write the extended type
                isoBox.ExtendedType = extendedType;
            }

            // set box type
            isoBox.BoxType = boxType;
            // Size goes through the virtual setter, so overrides such as FileTypeBox and IsmBox
            // store the value read in the base property.
            isoBox.Size = boxSize;
            // Recorded last so CalculateHeaderSize can add the 8 bytes of the 64-bit form from
            // here on.
            isoBox.hasLargeSize = largeboxsize != 0;

            return isoBox;
        }

        /// <summary>Determines the size of the iso box header.</summary>
        /// <param name="boxType">Type of the iso box.</param>
        public static int CalculateHeaderSize(BoxType boxType, long totalSize)
        {
            // Example: a plain 100-byte box has an 8-byte header, a uuid box 24; above
            // uint.MaxValue add 8, giving 32 for a large uuid box.
            return 8 + (totalSize > uint.MaxValue ? 8 : 0) + (boxType == BoxType.Uuid ? 16 : 0);
        }

        /// <summary>Determines the size of this box's header, counting a 64-bit size read from the stream.</summary>
        protected int CalculateHeaderSize(long totalSize)
        {
            // The extra 8 are added only when the size fits in 32 bits, because the static
            // overload already counts them above uint.MaxValue. Example: a box of size 40 read in
            // the 64-bit form has a 16-byte header.
            return CalculateHeaderSize(BoxType, totalSize) + (hasLargeSize && totalSize <= uint.MaxValue ? 8 : 0);
        }
        #endregion

        #region class properties
        /// <summary>Size, including the 8 byte header, of an iso box.</summary>
        public virtual long Size { get; set; }

        /// <summary>Type of the iso box.</summary>
        public virtual BoxType BoxType { get; private set; }

        /// <summary>GUID of the extended box.</summary>
        public virtual Guid ExtendedType { get; private set; }

        /// <summary>Size of the iso box header, in bytes.</summary>
        public int HeaderSize { get { return CalculateHeaderSize(Size); } }

        /// <summary>Returns whether the iso box size is set to 0, which is an unbounded set.</summary>
        public bool IsUnbounded { get { return Size == 0; } set { Size = 0; } }

        /// <summary>Size, not including the 8 byte header, of the iso box.</summary>
        public long DataSize
        {
            // An unbounded box (Size 0) reports no data rather than a negative length.
            get { return IsUnbounded ? 0 : Size - HeaderSize; }
            set { long totalSize = value + HeaderSize; Size = totalSize; }
        }

        /// <summary>Displays the box type along with the description.</summary>
        public string BoxDescription
        {
            get
            {
                // convert the box type to a 4 letter code
                StringBuilder description = new StringBuilder(4);
                // Each byte of the type, high byte first, becomes one character: 0x66747970
                // becomes "ftyp".
                description.Append((char)(((uint)BoxType & 0xff000000) >> 24));
                description.Append((char)(((uint)BoxType & 0x00ff0000) >> 16));
                description.Append((char)(((uint)BoxType & 0x0000ff00) >> 8));
                description.Append((char)((uint)BoxType & 0x000000ff));

                // if the box type value is known put the enum name as well
                if (Enum.IsDefined(typeof(BoxType), BoxType))
                {
                    // Only types named in the enum get a name appended; others show just the four
                    // characters.
                    description.Append(" - " + BoxType.ToString());
                }

                // uuid types have an extended GUID
                if (BoxType == BoxType.Uuid)
                {
                    description.Append(" - " + ExtendedType);
                }

                return description.ToString();
            }
        }
        #endregion

        #region box functions
        /// <summary>Writes the download header to the stream.</summary>
        /// <param name="writer">Endian stream writer.</param>
        public virtual void WriteHeader(NetworkBinaryWriter writer)
        {
            // write size and type
            long boxSize = Size;
            // The 32-bit form is used only when the size fits and the box was not read with a
            // 64-bit size, so a parsed box keeps its header length on rewrite.
            if (boxSize <= uint.MaxValue && !hasLargeSize)
            {
                writer.Write((uint)boxSize);
                writer.Write((uint)BoxType);
            }
            // if it's larger than 4 bytes, we write 1 then a long
            else
            {
                // The value 1 signals that the real size follows the type as 64 bits.
                writer.Write((uint)1);
                writer.Write((uint)BoxType);
                writer.Write(boxSize);
            }

            // write extended header
            if (BoxType == BoxType.Uuid)
            {
                // Guid.ToByteArray gives the first three fields in little-endian order; reading
                // them back as integers lets the writer emit them the same way Parse reads them.
                byte[] data = ExtendedType.ToByteArray();

                // the first 8 bytes of the guid are stored little endian and must be written in network order
                int data1 = BitConverter.ToInt32(data, 0);
                ushort data2 = BitConverter.ToUInt16(data, 4);
                ushort data3 = BitConverter.ToUInt16(data, 6);

                writer.Write(data1);
                writer.Write(data2);
                writer.Write(data3);
                writer.Write(data, 8, 8);
            }
        }

        /// <summary>Writes the box with the specified data structure.</summary>
        public byte[] Write()
        {
            // The header goes before the data; IsmBox relies on this order to sync its payload
            // before writing it.
            using (MemoryStream stream = new MemoryStream())
            using (NetworkBinaryWriter writer = new NetworkBinaryWriter(stream))
            {
                // write the header and content to the stream
                WriteHeader(writer);
                WriteData(writer);

                // write the stream to an array
                return stream.ToArray();
            }
        }
        #endregion
    }
}
