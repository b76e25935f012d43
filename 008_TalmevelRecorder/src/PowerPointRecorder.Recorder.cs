using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;

namespace Talmevel.Recorder
{
    /// <summary>
    /// What the recorder's windows ask of the PowerPoint device beyond the core library: choosing and opening a deck,
    /// the monitor its slide show is on, and restarting PowerPoint after it failed to start.
    /// </summary>
    public partial class PowerPointRecorder
    {
        /// <summary>
        /// The deck to open and present once the recording has started (set when the user asked to begin recording
        /// as PowerPoint opens).
        /// </summary>
        public string PowerPointFileToStartPresenting { get; set; }

        /// <summary>
        /// Asks the user for a deck.
        /// </summary>
        /// <returns>The deck's path, or null when the user cancelled.</returns>
        public string PromptUserToSelectPowerPointDeck()
        {
            using (var dialog = new OpenFileDialog { Filter = "PowerPoint (*.ppt;*.pptx;*.pps;*.ppsx)|*.ppt;*.pptx;*.pps;*.ppsx", CheckFileExists = true })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
            }
        }

        /// <summary>
        /// Asks the user whether recording should begin as PowerPoint opens the deck.
        /// </summary>
        public bool PromptUserToBeginRecordingAfterPowerPointOpens()
        {
            return System.Windows.MessageBox.Show(Properties.Resources.Recording_CheckBox_StartPresenting, Properties.Resources.Recording_CapturePowerPoint,
                MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Opens the deck in PowerPoint (starting PowerPoint if it is not running), and starts its slide show when asked.
        /// </summary>
        public void OpenPresentation(string path, bool startSlideShow)
        {
            dynamic powerPoint = GetOrStartPowerPoint();
            dynamic presentation = powerPoint.Presentations.Open(path);
            if (startSlideShow)
            {
                presentation.SlideShowSettings.Run();
            }
        }

        /// <summary>
        /// The monitor the slide show is presented on, or null when no show runs.
        /// </summary>
        public Screen GetCurrentMonitor()
        {
            try
            {
                dynamic powerPoint = Marshal.GetActiveObject(ProgId);
                if (powerPoint.SlideShowWindows.Count > 0)
                {
                    dynamic window = powerPoint.SlideShowWindows[1];
                    // The window's position is in points (1/72 inch); the screen is found by its top-left pixel.
                    using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                    {
                        float pixelsPerPoint = graphics.DpiX / 72f;
                        return Screen.FromPoint(new System.Drawing.Point((int)((float)window.Left * pixelsPerPoint), (int)((float)window.Top * pixelsPerPoint)));
                    }
                }
            }
            catch (COMException)
            {
            }

            return null;
        }

        /// <summary>
        /// Quits PowerPoint and starts it again, so the next attempt to capture it finds it responding.
        /// </summary>
        public void RestartPowerPoint()
        {
            try
            {
                dynamic powerPoint = Marshal.GetActiveObject(ProgId);
                powerPoint.Quit();
            }
            catch (COMException)
            {
            }

            GetOrStartPowerPoint();
        }

        private static object GetOrStartPowerPoint()
        {
            try
            {
                return Marshal.GetActiveObject(ProgId);
            }
            catch (COMException)
            {
                return Activator.CreateInstance(Type.GetTypeFromProgID(ProgId, true));
            }
        }
    }
}
