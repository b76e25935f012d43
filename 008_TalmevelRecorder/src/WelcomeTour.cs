using Talmevel.Recorder.Properties;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Size = System.Windows.Size;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Interaction logic for WelcomeTour.xaml
    /// </summary>
    public partial class WelcomeTour : UserControl
    {
        private Recording recording;

        public WelcomeTourManager WelcomeTourManager { get; private set; }

        /// <summary>
        /// Standard constructor for the WelcomeTourDialogBox. Takes the current active
        /// componet of the recording and adds styles and event listeners so that it
        /// functions as intended.
        /// </summary>
        public WelcomeTour(Recording currentRecording)
        {
            InitializeComponent();
            this.recording = currentRecording;

            // Set listener for buttons on the dialog box to move to next/previous/skip state
            this.NextStep.Click += new RoutedEventHandler(this.WelcomeTourNextStep);
            this.SkipTour.Click += new RoutedEventHandler(this.WelcomeTourSkipStep);
            this.BackStep.Click += new RoutedEventHandler(this.WelcomeTourPrevStep);

            // The manager is created before the size listeners are added, because those listeners
            // call into it.
            this.WelcomeTourManager = new WelcomeTourManager(this.recording);

            // Listner for main window changes, want to recreate the dimming filter each time
            App.Instance.MainWindow.SizeChanged += this.RecreateWelcomeTourFilter;
            // Listening to the video grid as well covers layout changes that do not resize the
            // main window, so the highlight keeps tracking its target.
            this.recording.PrimaryVideoGrid.SizeChanged += this.RecreateWelcomeTourFilter;
        }

        /// <summary>
        /// Displays the first part of the Welcome Tour, which points to the folder name and course name
        /// buttons on the recording screen and tells the user where they can provide a custom filename.
        /// </summary>
        public void ShowWelcomeTourFolderAndSessionNamingHighlight()
        {
            const double PADDING_BELOW_BUTTONSGRID = 18;

            this.DialogBoxTextContent.Visibility = Visibility.Visible;
            this.DialogBoxTextContentRecording.Visibility = Visibility.Collapsed;

            Point originSessionDockRelativeToOverallRecordingWindow = this.recording.SessionDock.TransformToAncestor(this.recording.OverallRecordingWindow).Transform(new Point(0, 0));
            Point originBottomLeftDockRelativeToOverallRecordingWindow = this.recording.BottomLeftDock.TransformToAncestor(this.recording.OverallRecordingWindow).Transform(new Point(0, 0));

            // Highlight the folder and course name
            this.recording.elementHighlightRect.Rect = 
                new Rect(
                    originSessionDockRelativeToOverallRecordingWindow.X, 
                    originSessionDockRelativeToOverallRecordingWindow.Y + this.DialogTitleBottomPadding.Padding.Bottom,
                    this.recording.SessionDock.ActualWidth - this.DialogTitleBottomPadding.Padding.Bottom, 
                    this.recording.SessionDock.ActualHeight - 2 * this.DialogTitleBottomPadding.Padding.Bottom);

            // Move the triangle up by the height of the core recording thing plus its title bottom padding
            this.TranslateTriangleAndRectangle.X = originBottomLeftDockRelativeToOverallRecordingWindow.X + this.recording.BottomLeftDock.ActualWidth;
            // Point1.StartPoint.X minus Point3.Point.X is 0 - 0 = 0 with the shape from the
            // markup, so this offset only takes effect if the triangle's shape is changed.
            this.TranslateTriangleAndRectangle.Y = originBottomLeftDockRelativeToOverallRecordingWindow.Y + (this.Point1.StartPoint.X - this.Point3.Point.X);
            // Places the triangle's tip at the middle of the 400-wide box; this uses the box width
            // from before the resize at the end of this method.
            this.TranslateTriangle.X = originBottomLeftDockRelativeToOverallRecordingWindow.X + this.MainDialogBox.Rect.Width / 2 + (this.Point1.StartPoint.X - this.Point3.Point.X);
            // Lifts the triangle by its own height (Point3.Y - StartPoint.Y = 20) so that, once
            // rotated by 90, it sits above the box and points down.
            this.TranslateTriangle.Y = -(this.Point3.Point.Y - this.Point1.StartPoint.Y);

            this.DialogBoxTitle.Text = Talmevel.Recorder.Properties.Resources.WelcomeTour_FolderSessionHighlightDialogTitle;
            this.DialogBoxContent.Text = Talmevel.Recorder.Properties.Resources.WelcomeTour_FolderSessionHighlightDialogContent ;

            // Update the layout so which causes actual width's and height's to set, and lets us do formatting based on
            // the text
            this.UpdateLayout();

            // Set the height and width of the gray background dialog box to match the text
            this.MainDialogBox.Rect = new Rect(
                    this.Point1.StartPoint.X,
                    this.Point1.StartPoint.Y,
                    400,
                    this.DialogTitleBottomPadding.ActualHeight + this.DialogBoxTextContent.ActualHeight + this.ButtonsGrid.ActualHeight + PADDING_BELOW_BUTTONSGRID);

            // Rotate triangle so it points downwards 
            this.RotateTriangle.Angle = 90;

            // This must follow the resize because the shared setup sets the title and text widths
            // from MainDialogBox.Rect.Width minus 10.
            this.ShowWelcomeTourGeneralHighlightSetup();

            // Back is hidden after the shared setup, which always makes it visible again; this is
            // the first step of its tour.
            this.BackStep.Visibility = Visibility.Hidden;
            this.BackStep.IsEnabled = false;
        }

        /// <summary>
        /// Displays the second part of the Welcome Tour, which points to the audio/video selection.
        /// </summary>
        public void ShowWelcomeTourAudioAndVideoSettingsVerificationHighlight()
        {
            const double AUDIO_VIDEO_HIGHLIGHT_RECTANGLE_PADDING = 2;
            const double PADDING_BELOW_BUTTONSGRID = 9 * AUDIO_VIDEO_HIGHLIGHT_RECTANGLE_PADDING;

            this.DialogBoxTextContent.Visibility = Visibility.Visible;
            this.DialogBoxTextContentRecording.Visibility = Visibility.Collapsed;

            Point overallDocRelativeOffset = this.recording.BottomLeftDock.TransformToAncestor(this.recording.OverallRecordingWindow).Transform(new Point(0, 0));

            // Highlight the Audio&Video button using the gray area
            // height is decreased by DialogTitleBottomPadding.Padding.Bottom, since we're
            // highlighing only the main base of the Audio Video button which isn't below the
            // label text.
            this.recording.elementHighlightRect.Rect =
                new Rect(
                    overallDocRelativeOffset.X,
                    overallDocRelativeOffset.Y,
                    this.recording.BottomLeftDock.ActualWidth,
                    this.recording.BottomLeftDock.ActualHeight - this.DialogTitleBottomPadding.Padding.Bottom);

            this.TranslateTriangleAndRectangle.X = overallDocRelativeOffset.X + this.recording.BottomLeftDock.ActualWidth + DialogTitleBottomPadding.Padding.Bottom;
            this.TranslateTriangleAndRectangle.Y = overallDocRelativeOffset.Y + this.recording.PrimarySourcesLabel.ActualHeight;
            // Point2.Point.X is the triangle's depth (10), so this puts the unrotated triangle
            // just left of the box, pointing left, with a gap of 2.
            this.TranslateTriangle.X = this.MainDialogBox.Rect.X - this.Point2.Point.X + AUDIO_VIDEO_HIGHLIGHT_RECTANGLE_PADDING;
            // Uses the box height left by the previous step, since the resize happens later; the
            // triangle is centred on that height minus its own height of 20.
            this.TranslateTriangle.Y = this.MainDialogBox.Rect.Height / 2- (this.Point3.Point.Y - this.Point1.StartPoint.Y);

            this.DialogBoxTitle.Text = Talmevel.Recorder.Properties.Resources.WelcomeTour_AudioVideoHighlightDialogTitle;
            this.DialogBoxContent.Text = Talmevel.Recorder.Properties.Resources.WelcomeTour_AudioVideoHighlightDialogContent;

            // Update the layout so which causes actual width's and height's to set, and lets us do formatting based on
            // the text
            this.UpdateLayout();

            this.MainDialogBox.Rect = new Rect(
                this.Point1.StartPoint.X,
                this.Point1.StartPoint.Y,
                400,
                this.DialogTitleBottomPadding.ActualHeight + this.DialogBoxTextContent.ActualHeight + this.ButtonsGrid.ActualHeight + PADDING_BELOW_BUTTONSGRID);

            this.RotateTriangle.Angle = 360;
            // Runs after the resize so the text widths use the new box width.
            this.ShowWelcomeTourGeneralHighlightSetup();
        }

        /// <summary>
        /// Displays the third part of the Welcome Tour, which points to the button for starting a new
        /// recording and tells the user they can preview the sources in the recording window.
        /// </summary>
        public void ShowWelcomeTourStartRecordingHighlight()
        {
            const int BUTTON_HIGHLIGHT_RECTANGLE_PADDING = 5;
            const int LEFT_TRIANGLE_TRANSLATION_PADDING = BUTTON_HIGHLIGHT_RECTANGLE_PADDING;
            const double BUTTONSGRID_LEFT_MARGIN_TO_MAKE_NEXT_BUTTON_TEXT_ALIGN_WITH_DIALOG_CONTENT = 31;
            const double DIALOG_BOX_TOP_MOVE_UP_TO_COVER_RECORD_BUTTON = -5;

            Point overallDocRelativeOffset = this.recording.m_startStopButton.TransformToAncestor(this.recording.OverallRecordingWindow).Transform(new Point(0, 0));

            this.recording.elementHighlightRect.Rect =
                new Rect(
                    overallDocRelativeOffset.X,
                    overallDocRelativeOffset.Y - BUTTON_HIGHLIGHT_RECTANGLE_PADDING,
                    this.recording.m_startStopButton.ActualWidth,
                    this.recording.m_startStopButton.ActualHeight - 2 * BUTTON_HIGHLIGHT_RECTANGLE_PADDING);

            this.TranslateTriangleAndRectangle.X = overallDocRelativeOffset.X + this.recording.m_startStopButton.ActualWidth + LEFT_TRIANGLE_TRANSLATION_PADDING;
            this.TranslateTriangleAndRectangle.Y = overallDocRelativeOffset.Y - BUTTON_HIGHLIGHT_RECTANGLE_PADDING;

            // Have to add this height since the triangle isn't visible once the recording is started setting it above the main box
            this.TranslateTriangle.Y = this.Point1.StartPoint.X - this.Point3.Point.X;
            // The shared setup resets the Next text and buttons margin, so the step-specific text
            // and margin are set after this call.
            this.ShowWelcomeTourGeneralHighlightSetup();
            this.NextStepText.Text = Talmevel.Recorder.Properties.Resources.WelcomeTour_StartRecordingButtonText;

            this.DialogBoxTitle.Text = Talmevel.Recorder.Properties.Resources.WelcomeTour_StartRecordingHighlightDialogTitle;
            this.DialogBoxContentStepRecording.Text = Talmevel.Recorder.Properties.Resources.WelcomeTour_StartRecordingHighlightDialogContent;
            // This step shows the non-wrapping recording text instead of the wrapping content, so
            // its width can drive the box width.
            this.DialogBoxTextContent.Visibility = Visibility.Collapsed;
            this.DialogBoxTextContentRecording.Visibility = Visibility.Visible;

            // Have to update layout so that the text actual width and height is set, and can be used to determine the display box size
            this.UpdateLayout();

            // Unlike the other steps, this one sizes the box to the unwrapped recording text plus
            // 10, with a fixed height of 135, instead of to the 400 default.
            this.MainDialogBox.Rect = new Rect(
                this.Point1.StartPoint.X,
                this.Point1.StartPoint.Y,
                this.DialogBoxContentStepRecording.ActualWidth + 10, 
                135);

            // The Next button sits in the rightmost Auto column, so shifting the grid left by the
            // width difference from the default 400 keeps it under the text. Example: with text
            // 330 wide the left margin is 330 - 400 + 31 = -39.
            double buttonsGridLeftMargin = this.DialogBoxContentStepRecording.ActualWidth - 400 + BUTTONSGRID_LEFT_MARGIN_TO_MAKE_NEXT_BUTTON_TEXT_ALIGN_WITH_DIALOG_CONTENT;
            // The negative top margin of -5 pulls the buttons up so the fixed-height box of 135
            // still covers them.
            this.ButtonsGrid.Margin = new Thickness(buttonsGridLeftMargin, DIALOG_BOX_TOP_MOVE_UP_TO_COVER_RECORD_BUTTON, 0, 0);
            // Skip is turned off after the shared setup, which would otherwise re-enable it; this
            // is the last step of its tour.
            this.SkipTour.IsEnabled = false;
            this.SkipTour.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Shared code between the methods for starting each step of the Welcome Tour
        /// to sets the primitives that all have in common.
        /// </summary>
        private void ShowWelcomeTourGeneralHighlightSetup()
        {
            const int ORIGINAL_BUTTONGRID_PADDING = 21;
            // Every step starts from the default left margin of 21 from the markup, undoing the
            // shifted margin set for the start recording step.
            this.ButtonsGrid.Margin = new Thickness(ORIGINAL_BUTTONGRID_PADDING, 0, 0, 0);

            ((MainWindow)App.Instance.MainWindow).WelcomeTourWindowFilter.Visibility = Visibility.Visible;
            this.recording.WelcomeTourDialogBoxGrid.Visibility = Visibility.Visible;

            // Size the dimming filter so it covers the whole main window
            this.recording.overallRectFilter.Rect = new Rect(0, 0, App.Instance.MainWindow.ActualWidth, App.Instance.MainWindow.ActualHeight);

            this.NextStepText.Text = Talmevel.Recorder.Properties.Resources.WelcomeTour_FolderSessionAudioVideoButtonText;

            // Both widths track the box width minus 10 so wrapping text fits inside the gray box;
            // callers must set the box size before this call.
            this.DialogTitleBottomPadding.Width = this.MainDialogBox.Rect.Width - 10;
            this.DialogBoxTextContent.Width = this.MainDialogBox.Rect.Width - 10;

            this.SkipTour.Visibility = Visibility.Visible;
            this.SkipTour.IsEnabled = true;
            this.BackStep.Visibility = Visibility.Visible;
            this.BackStep.IsEnabled = true;

            // Show the dimmed area so that when the dialog boxes aren't visible, it can immediately be shown again
            this.recording.HighlightFolderAndAudioSettings.Visibility = Visibility.Visible;

            this.Visibility = Visibility.Visible;
            // Preview is turned off while a tour step shows and turned back on only in
            // HideWelcomeTour.
            this.recording.ToggleSecondaryPreviewEnabled(false);
        }

        /// <summary>
        /// Displays the first part of the Primary Tour, which points to the
        /// audio VUMeter 
        /// </summary>
        public void ShowAdvancedAudioSettingsHighlight()
        {
            const int ORIGINAL_BUTTONGRID_SIDE_PADDING = 21;
            const int VUMETER_HIGHLIGHT_RECTANGLE_BASE_PADDING = 2;
            const int VUMETER_HIGHLIGHT_RECTANGLE_HEIGHT_PADDING = VUMETER_HIGHLIGHT_RECTANGLE_BASE_PADDING * 2;
            // A top margin of 57 on the buttons is applied before the layout pass so the measured
            // buttons height includes it.
            const int BUTTONSGRID_HEIGHT_PADDING = 57;
            const int PADDING_BELOW_BUTTONSGRID = 9 * VUMETER_HIGHLIGHT_RECTANGLE_BASE_PADDING;
            const int BUTTONSGRID_HEIGHT = 150;

            Point primarySourceWindowYPosition = this.recording.BottomLeftDock.TransformToAncestor(this.recording.OverallRecordingWindow).Transform(new Point(0, 0));
            Point vuMeterDockPosition = this.recording.m_VUMeter.TransformToAncestor(this.recording.OverallRecordingWindow).Transform(new Point(0, 0));

            this.recording.elementHighlightRect.Rect =
                new Rect(
                    vuMeterDockPosition.X - VUMETER_HIGHLIGHT_RECTANGLE_BASE_PADDING,
                    vuMeterDockPosition.Y - VUMETER_HIGHLIGHT_RECTANGLE_HEIGHT_PADDING * 2,
                    this.recording.m_VUMeter.ActualWidth + 4 * VUMETER_HIGHLIGHT_RECTANGLE_BASE_PADDING,
                    System.Math.Max(this.recording.PrimarySourceWindow.ActualHeight + this.DialogTitleBottomPadding.Padding.Bottom + 5.5 * VUMETER_HIGHLIGHT_RECTANGLE_BASE_PADDING,
                    this.recording.PrimaryAudioDeviceIcon.ActualHeight));

            // Since it's bigger, need to make size based on PrimarySourceWindow
            this.TranslateTriangleAndRectangle.X = primarySourceWindowYPosition.X + this.recording.BottomLeftDock.ActualWidth + DialogTitleBottomPadding.Padding.Bottom;
            this.TranslateTriangleAndRectangle.Y = primarySourceWindowYPosition.Y + this.recording.PrimarySourcesLabel.ActualHeight;
            // As in the audio and video step, the triangle sits left of the box and points left; 2
            // is the gap from the box.
            this.TranslateTriangle.X = this.MainDialogBox.Rect.X - this.Point2.Point.X + VUMETER_HIGHLIGHT_RECTANGLE_BASE_PADDING;
            // Uses the box height before it is resized below, so this centres on the earlier size.
            this.TranslateTriangle.Y = this.MainDialogBox.Rect.Height / 2 - (this.Point3.Point.Y - this.Point1.StartPoint.Y);

            // Sets a fixed height of 150 before layout so the triangle and margin math has a known
            // starting size.
            this.MainDialogBox.Rect = new Rect(
                    this.Point1.StartPoint.X,
                    this.Point1.StartPoint.Y,
                    400,
                    BUTTONSGRID_HEIGHT);

            this.ButtonsGrid.Margin = new Thickness(this.ButtonsGrid.Margin.Left,
                BUTTONSGRID_HEIGHT_PADDING,
                this.ButtonsGrid.Margin.Right,
                this.ButtonsGrid.Margin.Bottom);

            this.DialogBoxTitle.Text = Talmevel.Recorder.Properties.Resources.PrimaryTour_AudioVUMeterTitle;
            this.DialogBoxContent.Text = Talmevel.Recorder.Properties.Resources.PrimaryTour_AudioVUMeterContent;

            // Update the layout so which causes actual width's and height's to set, and lets us do formatting based on
            // the text
            this.UpdateLayout();

            this.MainDialogBox.Rect = new Rect(
                    this.Point1.StartPoint.X,
                    this.Point1.StartPoint.Y,
                    400,
                    this.DialogTitleBottomPadding.ActualHeight + this.DialogBoxTextContent.ActualHeight + this.ButtonsGrid.ActualHeight + PADDING_BELOW_BUTTONSGRID);
            
            // Restores the side margin after measuring; the shared setup later sets the same
            // value.
            this.ButtonsGrid.Margin = new Thickness(ORIGINAL_BUTTONGRID_SIDE_PADDING, 0, 0, 0);

            this.RotateTriangle.Angle = 360;
            this.ShowWelcomeTourGeneralHighlightSetup();
            // Set after the shared setup, which always overwrites the Next text.
            this.NextStepText.Text = Talmevel.Recorder.Properties.Resources.WelcomeTour_StartRecordingButtonText;
            this.SkipTour.Visibility = Visibility.Hidden;
            this.SkipTour.IsEnabled = false;
        }

        /// <summary>
        /// Displays the second part of the Primary Tour, which points to the
        /// quality settings
        /// </summary>
        public void ShowQualityBarSettingsHighlight()
        {
            const double PADDING_BELOW_BUTTONSGRID = 18;

            Point overallDocRelativeOffset = this.recording.ResolutionGrid.TransformToAncestor(this.recording.OverallRecordingWindow).Transform(new Point(0, 0));

            this.DialogBoxTextContent.Visibility = Visibility.Visible;
            this.DialogBoxTextContentRecording.Visibility = Visibility.Collapsed;

            this.recording.elementHighlightRect.Rect =
                new Rect(
                    overallDocRelativeOffset.X,
                    overallDocRelativeOffset.Y,
                    this.recording.ResolutionGrid.ActualWidth,
                    this.recording.SecondarySettingsDock.ActualHeight );

            // This offset is not used in the rest of the method.
            Point welcomeTourDialogBoxGridOverallDocRelativeOffset = this.WelcomeTourDialogBox.TransformToAncestor(this.recording.OverallRecordingWindow).Transform(new Point(0, 0));

            this.DialogBoxTitle.Text = Talmevel.Recorder.Properties.Resources.AdvancedTour_SecondaryQualitySettingsHighlightTitle;
            this.DialogBoxContent.Text = Talmevel.Recorder.Properties.Resources.AdvancedTour_SecondaryQualitySettingsHighlightContent;

            // Update the layout so which causes actual width's and height's to set, and lets us do formatting based on
            // the text
            this.UpdateLayout();

            // Rotate triangle so it points to the left 
            this.RotateTriangle.Angle = 270;

            // Set the height and width of the gray background dialog box to match the text
            this.MainDialogBox.Rect = new Rect(
                    this.Point1.StartPoint.X,
                    this.Point1.StartPoint.Y,
                    400,
                    this.DialogTitleBottomPadding.ActualHeight + this.DialogBoxTextContent.ActualHeight + this.ButtonsGrid.ActualHeight + PADDING_BELOW_BUTTONSGRID);

            // Move the dialog box to the center of the recording grid, so it lines up with the triangle
            this.TranslateTriangleAndRectangle.X = 
                this.recording.elementHighlightRect.Rect.X - this.MainDialogBox.Rect.X +
                (this.recording.elementHighlightRect.Rect.Width / 2 - this.MainDialogBox.Rect.Width / 2);
            this.TranslateTriangleAndRectangle.Y =
                this.recording.elementHighlightRect.Rect.Y - this.MainDialogBox.Rect.Y -
                this.MainDialogBox.Rect.Height - (this.Point3.Point.Y - this.Point1.StartPoint.Y) -
                this.recording.ResolutionText.Margin.Left;

            // With a 400-wide box this puts the triangle at x = 200, the middle of the box, under
            // its bottom edge.
            this.TranslateTriangle.X = this.MainDialogBox.Rect.Width / 2;
            this.TranslateTriangle.Y = this.MainDialogBox.Rect.Height + (this.Point3.Point.Y - this.Point1.StartPoint.Y);

            this.ShowWelcomeTourGeneralHighlightSetup();
            // Back is hidden because this is the first step of its tour; the shared setup has just
            // shown it.
            this.BackStep.Visibility = Visibility.Hidden;
            this.BackStep.IsEnabled = false;
        }

        /// <summary>
        /// Displays the second part of the Primary Tour, which points to the resolution settings
        /// </summary>
        public void ShowAdvancedResolutionSettingsHighlight()
        {
            const double PADDING_BELOW_BUTTONSGRID = 18;

            Point resolutionGridOverallDocRelativeOffset = this.recording.ResolutionGrid.TransformToAncestor(this.recording.OverallRecordingWindow).Transform(new Point(0, 0));

            this.recording.elementHighlightRect.Rect =
                    new Rect(
                        resolutionGridOverallDocRelativeOffset.X,
                        resolutionGridOverallDocRelativeOffset.Y,
                        this.recording.ResolutionText.ActualWidth + this.recording.ResolutionComboBox.ActualWidth + 4 * this.recording.ResolutionText.Margin.Left,
                        this.recording.SecondarySettingsDock.ActualHeight);

            Point welcomeTourDialogBoxGridOverallDocRelativeOffset = this.WelcomeTourDialogBox.TransformToAncestor(this.recording.OverallRecordingWindow).Transform(new Point(0, 0));

            this.DialogBoxTitle.Text = Talmevel.Recorder.Properties.Resources.AdvancedTour_RecordingResolutionTitle;
            this.DialogBoxContent.Text = Talmevel.Recorder.Properties.Resources.AdvancedTour_RecordingResolutionContent;

            // Update the layout so which causes actual width's and height's to set, and lets us do formatting based on
            // the text
            this.UpdateLayout();

            // Set the height and width of the gray background dialog box to match the text
            this.MainDialogBox.Rect = new Rect(
                    this.Point1.StartPoint.X,
                    this.Point1.StartPoint.Y,
                    400,
                    this.DialogTitleBottomPadding.ActualHeight + this.DialogBoxTextContent.ActualHeight + this.ButtonsGrid.ActualHeight + PADDING_BELOW_BUTTONSGRID);

            // Move the dialog box to the center of the recording grid, so it lines up with the triangle
            this.TranslateTriangleAndRectangle.X =
                this.recording.elementHighlightRect.Rect.X - this.MainDialogBox.Rect.X;
            this.TranslateTriangleAndRectangle.Y =
                this.recording.elementHighlightRect.Rect.Y - this.MainDialogBox.Rect.Y - 
                this.MainDialogBox.Rect.Height - (this.Point3.Point.Y - this.Point1.StartPoint.Y)
                - this.recording.ResolutionText.Margin.Left;

            this.TranslateTriangle.X = this.recording.elementHighlightRect.Rect.Width / 2;
            this.TranslateTriangle.Y = this.MainDialogBox.Rect.Height + (this.Point3.Point.Y - this.Point1.StartPoint.Y);

            // Rotate triangle so it points to the left 
            this.RotateTriangle.Angle = 270;

            this.ShowWelcomeTourGeneralHighlightSetup();
        }


        /// <summary>
        /// Displays the third part of the Advanced after welcome tour, which points to the Framerate settings
        /// </summary>
        public void ShowAdvancedFramerateHighlight()
        {
            const int RESOLUTION_PADDING_DIVISE_2 = 2;
            const double PADDING_BELOW_BUTTONSGRID = 18;

            // Highlight the recording resolution settings
            Point framerateOverallDocRelativeOffset = this.recording.FramerateText.TransformToAncestor(this.recording.OverallRecordingWindow).Transform(new Point(0, 0));
            Point resolutionGridOverallDocRelativeOffset = this.recording.ResolutionGrid.TransformToAncestor(this.recording.OverallRecordingWindow).Transform(new Point(0, 0));

            // The rectangle starts 2 left of the framerate label and grows by 4 so the label and
            // slider sit inside with 2 on each side.
            this.recording.elementHighlightRect.Rect =
                    new Rect(
                        framerateOverallDocRelativeOffset.X - RESOLUTION_PADDING_DIVISE_2,
                        resolutionGridOverallDocRelativeOffset.Y,
                        this.recording.FramerateText.ActualWidth + this.recording.FramerateSlider.ActualWidth +
                            this.recording.ResolutionText.Margin.Left + 2 * RESOLUTION_PADDING_DIVISE_2,
                        this.recording.SecondarySettingsDock.ActualHeight);

            this.DialogBoxTitle.Text = Talmevel.Recorder.Properties.Resources.AdvancedTour_FramerateTitle;
            this.DialogBoxContent.Text = Talmevel.Recorder.Properties.Resources.AdvancedTour_FramerateContent;

            // Update the layout so which causes actual width's and height's to set, and lets us do formatting based on
            // the text
            this.UpdateLayout();

            // Set the height and width of the gray background dialog box to match the text
            this.MainDialogBox.Rect = new Rect(
                    this.Point1.StartPoint.X,
                    this.Point1.StartPoint.Y,
                    400,
                    this.DialogTitleBottomPadding.ActualHeight + this.DialogBoxTextContent.ActualHeight + this.ButtonsGrid.ActualHeight + PADDING_BELOW_BUTTONSGRID);

            // Move the dialog box so that it's pointing properly
            // Triangle pointing is to the right of arrow, so we subtract a third the width of the box
            this.TranslateTriangleAndRectangle.X =
                this.recording.elementHighlightRect.Rect.X - this.MainDialogBox.Rect.X - this.MainDialogBox.Rect.Width / 3;
            // This raises the box by two framerate margins instead of by the triangle height that
            // the other steps use.
            this.TranslateTriangleAndRectangle.Y =
                this.recording.elementHighlightRect.Rect.Y - this.MainDialogBox.Rect.Y -
                this.MainDialogBox.Rect.Height - 2 * this.recording.FramerateText.Margin.Left;

            this.TranslateTriangle.X = this.MainDialogBox.Rect.Width / 2;
            this.TranslateTriangle.Y = this.MainDialogBox.Rect.Height + (this.Point3.Point.Y - this.Point1.StartPoint.Y);

            this.ShowWelcomeTourGeneralHighlightSetup();
        }

        /// <summary>
        /// Displays the third part of the Advanced after welcome tour, which points to the Bitrate settings
        /// </summary>
        public void ShowAdvancedBitrateHighlight()
        {
            const int RESOLUTION_PADDING_DIVISE_2 = 2;
            const double PADDING_BELOW_BUTTONSGRID = 18;

            // Highlight the recording resolution settings
            Point bitrateOverallDocRelativeOffset = this.recording.BitrateText.TransformToAncestor(this.recording.OverallRecordingWindow).Transform(new Point(0, 0));
            Point resolutionGridOverallDocRelativeOffset = this.recording.ResolutionGrid.TransformToAncestor(this.recording.OverallRecordingWindow).Transform(new Point(0, 0));

            this.recording.elementHighlightRect.Rect =
                    new Rect(
                        bitrateOverallDocRelativeOffset.X - RESOLUTION_PADDING_DIVISE_2,
                        resolutionGridOverallDocRelativeOffset.Y,
                        this.recording.BitrateText.ActualWidth + this.recording.FramerateSlider.ActualWidth +
                            6 * this.recording.ResolutionText.Margin.Left,
                        this.recording.SecondarySettingsDock.ActualHeight);

            this.DialogBoxTitle.Text = Talmevel.Recorder.Properties.Resources.AdvancedTour_BitrateTitle;
            this.DialogBoxContent.Text = Talmevel.Recorder.Properties.Resources.AdvancedTour_BitrateContent;

            // Update the layout so which causes actual width's and height's to set, and lets us do formatting based on
            // the text
            this.UpdateLayout();

            // Set the height and width of the gray background dialog box to match the text
            this.MainDialogBox.Rect = new Rect(
                    this.Point1.StartPoint.X,
                    this.Point1.StartPoint.Y,
                    400,
                    this.DialogTitleBottomPadding.ActualHeight + this.DialogBoxTextContent.ActualHeight + this.ButtonsGrid.ActualHeight + PADDING_BELOW_BUTTONSGRID);

            // Move the dialog box so that it's pointing properly
            // Triangle pointing is to the right of arrow, so we subtract a third the width of the box
            this.TranslateTriangleAndRectangle.X =
                this.recording.elementHighlightRect.Rect.X - this.MainDialogBox.Rect.X -
                3 * this.recording.ResolutionText.Margin.Left - this.MainDialogBox.Rect.Width / 2;
            this.TranslateTriangleAndRectangle.Y =
                this.recording.elementHighlightRect.Rect.Y - this.MainDialogBox.Rect.Y -
                this.MainDialogBox.Rect.Height - 2 * this.recording.BitrateText.Margin.Left;

            // Triangle was moved left by 3 times the ResolutionText margin, so move it back of the same amount 
            this.TranslateTriangle.X = this.MainDialogBox.Rect.Width / 2 + 4 * this.recording.BitrateText.Margin.Left;
            this.TranslateTriangle.Y = this.MainDialogBox.Rect.Height + (this.Point3.Point.Y - this.Point1.StartPoint.Y);

            this.ShowWelcomeTourGeneralHighlightSetup();
            // Skip is hidden after the shared setup because this is the last step; it stays
            // enabled.
            this.SkipTour.Visibility = Visibility.Hidden;
            // Set after the shared setup, which always overwrites the Next text.
            this.NextStepText.Text = Talmevel.Recorder.Properties.Resources.WelcomeTour_StartRecordingButtonText;
        }

        /// <summary>
        /// Highlights the primary quality label and chooser, with the dialog box to the right and
        /// the triangle pointing left.
        /// </summary>
        public void PrimaryTourQualitySettingsHighlight()
        {
            const int AUDIO_VIDEO_HIGHLIGHT_RECTANGLE_PADDING = 2;
            const int PADDING_BELOW_BUTTONSGRID = 9 * AUDIO_VIDEO_HIGHLIGHT_RECTANGLE_PADDING;

            const int BUTTONSGRID_SIDE_MARGINS = 21;

            this.DialogBoxTextContent.Visibility = Visibility.Visible;
            this.DialogBoxTextContentRecording.Visibility = Visibility.Collapsed;

            Point overallDocRelativeOffset = this.recording.PrimaryQualityText.TransformToAncestor(this.recording.OverallRecordingWindow).Transform(new Point(0, 0));

            // Highlight the quality settings button using the gray area
            // height is decreased by DialogTitleBottomPadding.Padding.Bottom, since we're
            // highlighing only the main base of the settings button which isn't below the
            // label text.
            this.recording.elementHighlightRect.Rect =
                new Rect(
                    overallDocRelativeOffset.X,
                    overallDocRelativeOffset.Y - AUDIO_VIDEO_HIGHLIGHT_RECTANGLE_PADDING,
                    this.recording.PrimaryQualityText.ActualWidth + this.recording.m_QualityChooser.ActualWidth + 1 * AUDIO_VIDEO_HIGHLIGHT_RECTANGLE_PADDING,
                    this.recording.m_QualityChooser.ActualHeight + 2 * AUDIO_VIDEO_HIGHLIGHT_RECTANGLE_PADDING);

            this.TranslateTriangleAndRectangle.X = overallDocRelativeOffset.X + this.recording.BottomLeftDock.ActualWidth + DialogTitleBottomPadding.Padding.Bottom;
            // Centres the box vertically on the quality label, using the box height left by the
            // previous step because the resize comes later.
            this.TranslateTriangleAndRectangle.Y = overallDocRelativeOffset.Y - this.MainDialogBox.Rect.Height / 2 +
                4 * AUDIO_VIDEO_HIGHLIGHT_RECTANGLE_PADDING;
            this.TranslateTriangle.X = this.MainDialogBox.Rect.X - this.Point2.Point.X + 2;
            this.TranslateTriangle.Y = this.MainDialogBox.Rect.Height / 2 - (this.Point3.Point.Y - this.Point1.StartPoint.Y);

            this.DialogBoxTitle.Text = Talmevel.Recorder.Properties.Resources.PrimaryTour_QualitySettingTitle;
            this.DialogBoxContent.Text = Talmevel.Recorder.Properties.Resources.PrimaryTour_QualitySettingContent;

            // Update the layout so which causes actual width's and height's to set, and lets us do formatting based on
            // the text
            this.UpdateLayout();

            this.MainDialogBox.Rect = new Rect(
                this.Point1.StartPoint.X,
                this.Point1.StartPoint.Y,
                400,
                this.DialogTitleBottomPadding.ActualHeight + this.DialogBoxTextContent.ActualHeight + this.ButtonsGrid.ActualHeight + PADDING_BELOW_BUTTONSGRID);

            this.ButtonsGrid.Margin = new Thickness(BUTTONSGRID_SIDE_MARGINS, 0, 0, 0);

            this.RotateTriangle.Angle = 360;
            this.ShowWelcomeTourGeneralHighlightSetup();
            this.BackStep.Visibility = Visibility.Hidden;
            this.BackStep.IsEnabled = false;
        }

        /// <summary>
        /// Highlights the capture computer audio checkbox, stretching the highlight to the session
        /// dock's left edge, and places the dialog box to the right of that.
        /// </summary>
        public void CaptureComputerAudioHighlight()
        {
            const int AUDIO_VIDEO_HIGHLIGHT_RECTANGLE_PADDING = 2;
            // This works out to 2 * 5 + 2 * 4 = 18, the same padding as the other steps.
            const int PADDING_BELOW_BUTTONSGRID = 2 * 5 + AUDIO_VIDEO_HIGHLIGHT_RECTANGLE_PADDING * 4;

            const int BUTTONSGRID_SIDE_MARGINS = 21;

            Point overallDocRelativeOffset = this.recording.m_chkCaptureSystemAudio.TransformToAncestor(this.recording.OverallRecordingWindow).Transform(new Point(0, 0));
            Point widthPointOverallDocRelativeOffset = this.recording.SessionDock.TransformToAncestor(this.recording.OverallRecordingWindow).Transform(new Point(0, 0));

            this.recording.elementHighlightRect.Rect =
                new Rect(
                    overallDocRelativeOffset.X - AUDIO_VIDEO_HIGHLIGHT_RECTANGLE_PADDING,
                    overallDocRelativeOffset.Y - AUDIO_VIDEO_HIGHLIGHT_RECTANGLE_PADDING,
                    widthPointOverallDocRelativeOffset.X - overallDocRelativeOffset.X + 7 * AUDIO_VIDEO_HIGHLIGHT_RECTANGLE_PADDING,
                    this.recording.m_chkCaptureSystemAudio.ActualHeight + 2 * AUDIO_VIDEO_HIGHLIGHT_RECTANGLE_PADDING);
            
            // The box starts 18 past the session dock's left edge, just beyond the right end of
            // the highlight.
            this.TranslateTriangleAndRectangle.X = widthPointOverallDocRelativeOffset.X + 9 * AUDIO_VIDEO_HIGHLIGHT_RECTANGLE_PADDING;
            this.TranslateTriangleAndRectangle.Y = overallDocRelativeOffset.Y - this.MainDialogBox.Rect.Height / 2 +
                4 * AUDIO_VIDEO_HIGHLIGHT_RECTANGLE_PADDING;
            this.TranslateTriangle.X = this.MainDialogBox.Rect.X - this.Point2.Point.X + 2;
            this.TranslateTriangle.Y = this.MainDialogBox.Rect.Height / 2 - (this.Point3.Point.Y - this.Point1.StartPoint.Y);

            this.DialogBoxTitle.Text = Talmevel.Recorder.Properties.Resources.PrimaryTour_CaptureComputerAudioTitle;
            this.DialogBoxContent.Text = Talmevel.Recorder.Properties.Resources.PrimaryTour_CaptureComputerAudioContent;

            // Update the layout so which causes actual width's and height's to set, and lets us do formatting based on
            // the text
            this.UpdateLayout();

            this.MainDialogBox.Rect = new Rect(
                this.Point1.StartPoint.X,
                this.Point1.StartPoint.Y,
                400,
                this.DialogTitleBottomPadding.ActualHeight + this.DialogBoxTextContent.ActualHeight + this.ButtonsGrid.ActualHeight + PADDING_BELOW_BUTTONSGRID);

            this.ButtonsGrid.Margin = new Thickness(BUTTONSGRID_SIDE_MARGINS, 0, 0, 0);

            this.RotateTriangle.Angle = 360;
            this.ShowWelcomeTourGeneralHighlightSetup();
        }
  

        /// <summary>
        /// Handles the move forward through the welcome tour by highlighting the next thing on the screen for the 
        /// user.
        /// </summary>
        /// <param name="sender"> object </param>
        /// <param name="e"> routed event arguments </param>
        public void WelcomeTourNextStep(object sender, RoutedEventArgs e)
        {
            // The manager decides which step to show next and calls back into the Show methods;
            // this control keeps no step state of its own.
            this.WelcomeTourManager.ChangeCurrentState(WelcomeTourManager.Transition.NextStep);
        }

        /// <summary>
        /// Handles the case when the user wants to skip the welcome tour manually and puts the Welcome Tour into a permanent
        /// hidden state, so the tour type they had on previously isn't shown again.  This also removes the variables which track
        /// the state of which tours have been shown, so when the user restarts the app, the tours will start as though it was the
        /// first time being run.
        /// </summary>
        /// <param name="sender"> object </param>
        /// <param name="e"> routed event arguments </param>
        public void WelcomeTourSkipStep(object sender, RoutedEventArgs e)
        {
            this.WelcomeTourManager.ChangeCurrentState(WelcomeTourManager.Transition.SkipTour);
        }

        /// <summary>
        /// Handles returning to the previous step of the Welcome Tour.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void WelcomeTourPrevStep(object sender, RoutedEventArgs e)
        {
            this.WelcomeTourManager.ChangeCurrentState(WelcomeTourManager.Transition.PrevStep);
        }

        /// <summary>
        /// Handles the case when the Window changes a set amount or the fullscreen preview is toggled on and off.  This will
        /// recreate the dimming filter and recalculate the hole size of the tours to match the new window size.
        /// </summary>
        public void RecreateWelcomeTourFilter(object sender, System.EventArgs e)
        {
            // Both the window and the primary video grid trigger this, so the current step is
            // redrawn with fresh positions and a full-window filter.
            this.WelcomeTourManager.RefreshVisibleState();
        }

        /// <summary>
        /// Handles hiding the welcome tour once we're done with it, and we don't want it to pop up again.
        /// </summary>
        public void HideWelcomeTour()
        {
            // Without a recording there is nothing to hide, so the overlay keeps its current
            // state.
            if (this.recording != null)
            {
                this.recording.HighlightFolderAndAudioSettings.Visibility = Visibility.Hidden;
                this.Visibility = Visibility.Hidden;

                (App.Instance.MainWindow as MainWindow)?.HideWelcomeTourFilter();
                this.recording.WelcomeTourDialogBoxGrid.Visibility = Visibility.Hidden;
                // Turns preview back on, matching the shared setup, which turns it off for every
                // step.
                this.recording.ToggleSecondaryPreviewEnabled(true);
            }
        }
    }
}
