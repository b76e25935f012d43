/*
 * Three FullBox subclasses that only fix the type they report; their payload stays raw bytes, with
 * version and flags in the first four.
 */
using System.Xml.Serialization;
using Talmevel.Iso.IsoFile;


namespace Talmevel.Iso.IsoFile
{
    public class MovieFragmentHeaderBox : FullBox
    {
        public override BoxType BoxType
        {
            get { return BoxType.MovieFragmentHeader; }
        }
    }

    public class TrackFragmentHeaderBox : FullBox
    {
        public override BoxType BoxType
        {
            get { return BoxType.TrackFragmentHeader; }
        }
    }

    public class TrackRunBox : FullBox
    {
        public override BoxType BoxType
        {
            get { return BoxType.TrackRun; }
        }
    }
}
