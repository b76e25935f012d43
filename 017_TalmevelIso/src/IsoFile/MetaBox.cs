using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Iso.IsoFile
{
    /// <summary>
    /// The base of the container boxes: the payload is a list of child boxes, and the size of the
    /// box follows its children, so a child added after parsing is written with the right sizes.
    /// </summary>
    public abstract class MetaBox : IsoBox
    {
        public List<IsoBox> children = new List<IsoBox>();

        public override long Size
        {
            get
            {
                long size = this.children.Sum(childBox => childBox.Size);
                base.Size = size + CalculateHeaderSize(size);
                return base.Size;
            }
            set
            {
                base.Size = value;
            }
        }

        /// <summary>Parses the child boxes, as many as the size read from the header holds.</summary>
        public override void Load(NetworkBinaryReader reader)
        {
            long remainingBytes = base.Size == 0 ? 0 : base.Size - CalculateHeaderSize(base.Size);
            while (remainingBytes > 0)
            {
                IsoBox childBox = Parse(reader);
                childBox.Load(reader);
                this.children.Add(childBox);
                remainingBytes -= childBox.Size;
            }
        }

        /// <summary>Writes every child box, header and payload.</summary>
        public override void WriteData(NetworkBinaryWriter writer)
        {
            foreach (IsoBox childBox in this.children)
            {
                childBox.WriteHeader(writer);
                childBox.WriteData(writer);
            }
        }

        /// <summary>Returns the first child box of the specified type, or null if there is none.</summary>
        public T GetSingleChildBox<T>() where T : class
        {
            return this.children.OfType<T>().FirstOrDefault();
        }
    }

    public class MovieBox : MetaBox
    {
        public override BoxType BoxType { get { return BoxType.Movie; } }

        public List<TrackBox> Tracks { get { return this.children.OfType<TrackBox>().ToList(); } }
    }

    public class MovieExtendsBox : MetaBox
    {
        public override BoxType BoxType { get { return BoxType.MovieExtends; } }
    }

    public class SampleTableBox : MetaBox
    {
        public override BoxType BoxType { get { return BoxType.SampleTable; } }

        public SampleEntryBox GetSampleEntryBox()
        {
            return GetSingleChildBox<SampleEntryBox>();
        }
    }

    public class TrackHeaderBox : FullBox
    {
        public override BoxType BoxType { get { return BoxType.TrackHeader; } }
    }

    public class TrackFragmentRandomAccessBox : FullBox
    {
        public override BoxType BoxType { get { return BoxType.TrackFragmentRandomAccess; } }
    }

    public class MovieFragmentRandomAccessOffsetBox : FullBox
    {
        public override BoxType BoxType { get { return BoxType.MovieFragmentRandomAccessOffset; } }
    }
}
