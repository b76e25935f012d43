/*
 * Declares box classes whose only behaviour is a fixed BoxType. Each getter override ignores the
 * type that Parse assigns, so headers written later and BoxDescription use these values. The
 * FullBox-derived classes keep their payload as raw bytes, with version and flags in the first
 * four.
 */
namespace Talmevel.Iso.IsoFile
{
    /// <summary>
    /// A class that serves as a container box for other boxes.
    /// </summary>
    public class MovieFragmentRandomAccessBox : MetaBox
    {
        public override BoxType BoxType { get { return BoxType.MovieFragmentRandomAccess; } }
    }

    public class TrackBox : MetaBox
    {
        public override BoxType BoxType { get { return BoxType.Track; } }
    }

    public class MovieFragmentBox : MetaBox
    {
        public override BoxType BoxType { get { return BoxType.MovieFragment; } }
    }

    public class TrackFragmentBox : MetaBox
    {
        public override BoxType BoxType { get { return BoxType.TrackFragment; } }
    }

    public class TrackMediaInfoBox : MetaBox
    {
        public override BoxType BoxType { get { return BoxType.TrackMediaInfo; } }
    }

    public class MediaInfoContainerBox : MetaBox
    {
        public override BoxType BoxType { get { return BoxType.MediaInfoContainer; } }
    }

    public class SampleDependencyTypeBox : FullBox
    {
        /// <summary>
        /// Reports BoxType.DisposableSample rather than a type named after the class.
        /// </summary>
        public override BoxType BoxType { get { return BoxType.DisposableSample; } }
    }

    public class SampleToGroupBox : FullBox
    {
        public override BoxType BoxType { get { return BoxType.SampleToGroup; } }
    }

    public class SubSampleInformationBox : FullBox
    {
        public override BoxType BoxType { get { return BoxType.SubSampleInformation; } }
    }
}
