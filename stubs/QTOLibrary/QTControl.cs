// Stand-in for the QuickTime for Windows ActiveX control (QTOControlLib's AxQTControl and the QTOLibrary object model),
// with the members 005's DexterlibMediaDetector.Rotation reads. QuickTime for Windows is not installed here: the
// control loads no movie, so Movie stays null and the caller reports that the file failed to load.
using System.Collections;
using System.Windows.Forms;

namespace AxQTOControlLib
{
    public class AxQTControl : Control
    {
        public string FileName { get; set; }

        public QTOLibrary.QTMovie Movie
        {
            get { return null; }
        }
    }
}

namespace QTOLibrary
{
    public interface QTMovie
    {
        QTTracks Tracks { get; }
    }

    public interface QTTracks : IEnumerable
    {
    }

    public interface QTTrack
    {
        string Kind { get; }

        QTMatrix Matrix { get; }
    }

    public interface QTMatrix
    {
        float get_Element(int row, int column);
    }
}
