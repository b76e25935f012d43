using System.Windows.Forms;

namespace Talmevel.Media
{
    /// <summary>
    /// A form that is never shown, hosting the QuickTime control that DexterlibMediaDetector reads a movie's track
    /// matrices from.
    /// </summary>
    internal class HiddenForm : Form
    {
        public AxQTOControlLib.AxQTControl axQTControl1;

        public HiddenForm()
        {
            axQTControl1 = new AxQTOControlLib.AxQTControl();
            Controls.Add(axQTControl1);
        }
    }
}
