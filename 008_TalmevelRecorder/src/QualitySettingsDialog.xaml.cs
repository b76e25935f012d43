using Talmevel.Server.Services;
using Talmevel.Common;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using Talmevel.Recorder.Properties;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Interaction logic for QualitySettingsDialog.xaml
    /// </summary>
    public partial class QualitySettingsDialog : Window
    {
        /// <summary>
        /// The recording currently being recorded.
        /// </summary>
        private CurrentRecording currentRecording;

        public QualitySettingsDialog(CurrentRecording recording)
        {
            this.Owner = App.Instance.MainWindow;
            // The window is its own DataContext, so XAML bindings resolve against members of this
            // class.
            this.DataContext = this; //the view model is this class!

            this.currentRecording = recording;
            InitializeComponent();

            // This is set after InitializeComponent, which would otherwise apply the window's XAML
            // values over it.
            this.Topmost = false; // Topmost must be changed to false because all recorder windows are set to Topmost = true
        }

        /// <summary>
        /// Called after the Window has been constructed but before it is displayed.
        /// This method sets the render mode of the dialog to SoftwareOnly.
        /// Rendering should proceed through the software pipeline.  This requires
        /// that all rendering take place on the UI thread without blocking.  Note,
        /// any rendering not using the software pipeline will continue if you put
        /// it on a background thread (ex. streaming video).
        /// More information about this mode at http://msdn.microsoft.com/en-us/library/system.windows.interop.rendermode.aspx
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            if (source != null)
            {
                source.CompositionTarget.RenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
            }

            base.OnSourceInitialized(e);
        }

        private int ConvertStringToBitrate(string contentValue)
        {
            // The combo values are in kbps and are stored multiplied by 1024, for example "1500"
            // gives 1536000; a non-numeric string throws.
            return Convert.ToInt32(contentValue) * 1024;
        }
        
        /// <summary>
        /// Helper method that selects the ComboBoxItem whose value is closest to the current setting.
        /// Looks through all the possible ComboBoxItems in the ComboBox and finds the lowest difference between
        /// item's value and the current one.
        /// </summary>
        /// <param name="box">ComboBox to be operated on.</param>
        /// <param name="contentRating">The function that returns the difference between a ComboBox content string and the current value.</param>
        private void SelectClosestComboxBoxItem(ComboBox box, Func<string, int> contentRating)
        {
            ComboBoxItem closestItem = null;
            int score = Int32.MaxValue;

            foreach (ComboBoxItem item in box.Items)
            {
                // A tie keeps the later item because of "<=", so a setting halfway between two
                // choices selects the higher one, for example 1250 between 1000 and 1500 selects
                // 1500.
                int currentScore = Math.Abs(contentRating(item.Content.ToString()));
                if (currentScore <= score)
                {
                    closestItem = item;
                    score = currentScore;
                }
            }

            if (closestItem != null)
                box.SelectedItem = closestItem;
        }

        private void QualitySettings_Initialized(object sender, EventArgs e)
        {
            RecordingQualitySettings currentSettings = Properties.Common.Default.PrimaryQualitySettings;

            SelectClosestComboxBoxItem(PrimaryVideoBitrateComboBox,
                                                  contentString => ConvertStringToBitrate(contentString) - currentSettings.VideoBitrate);

            SelectClosestComboxBoxItem(PrimaryAudioBitrateComboBox,
                                      contentString => ConvertStringToBitrate(contentString) - currentSettings.AudioBitrate);

            // The lookup throws KeyNotFoundException for any resolution item not listed in
            // resolutionLookup.
            SelectClosestComboxBoxItem(PrimaryResolutionComboBox,
                                      contentString => resolutionLookup[contentString] - currentSettings.PixelCount);

            SelectClosestComboxBoxItem(PrimaryMbrStreamsComboBox,
                                      contentString => Convert.ToInt32(contentString) - currentSettings.MBRCount);
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // The settings object is changed and then assigned back to Common.Default, so the
            // setting sees the new values even if the getter returns a copy.
            RecordingQualitySettings primary = Properties.Common.Default.PrimaryQualitySettings;

            // Each combo must have a selection; with none, SelectedItem is null and these lines
            // throw.
            primary.VideoBitrate = ConvertStringToBitrate(((PrimaryVideoBitrateComboBox.SelectedItem as ComboBoxItem).Content.ToString()));
            primary.AudioBitrate = ConvertStringToBitrate(((PrimaryAudioBitrateComboBox.SelectedItem as ComboBoxItem).Content.ToString()));
            primary.PixelCount = resolutionLookup[(PrimaryResolutionComboBox.SelectedItem as ComboBoxItem).Content.ToString()];
            primary.MBRCount = Convert.ToInt32((PrimaryMbrStreamsComboBox.SelectedItem as ComboBoxItem).Content.ToString());

            Properties.Common.Default.PrimaryQualitySettings = primary;
            
            this.DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }

        /// <summary>
        /// Pixel counts are width times height: 1280x720 = 921600; the "1080p" value of 2304000 is
        /// not 1920x1080 (2073600), and Initialized matches the stored PixelCount against these
        /// values.
        /// </summary>
        private static readonly Dictionary<string, int> resolutionLookup = new Dictionary<string, int>() {
            {"720p", 921600},
            {"1080p", 2304000 } };

    }
}
