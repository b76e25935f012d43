/*
 * A WPF user control that draws a level meter as a row and a column of 20 bars and offers a gain
 * slider tied to an audio device. Setting VULevelValue lights the bars below the level and one
 * peak bar, and a one-second timer clears the peak. GainLevelValue flows both ways: a local change
 * is written to the device as a fraction, and device-side changes come back through a registered
 * callback. Each dependency-property callback forwards to an instance method and logs any
 * exception instead of rethrowing it.
 */
namespace Talmevel.Recorder
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Talmevel.LoggerLib;
    using Talmevel.Log.Application;
    using EventDefinition = Talmevel.LoggerLib.EventDefinition;
    using Talmevel.Media.AudioDevice;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for VUMeter.xaml
    /// </summary>
    public partial class VUMeter : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Bar count; UpdateRects indexes the first 20 children of both rectangle roots, so each
        /// must hold at least that many.
        /// </summary>
        private const int c_nChildren = 20;
        /// <summary>
        /// Opacity of unlit bars; lit bars use 1.0.
        /// </summary>
        private const double c_opacity = 0.2;
        /// <summary>
        /// Seconds a peak is held before the timer tick clears it.
        /// </summary>
        private const int c_maxTimeout = 1;
        /// <summary>
        /// Highest level seen since the last timer tick, on the same scale as VULevelValue; zero
        /// means no peak bar is shown.
        /// </summary>
        private double m_maxLastValue;
        private ScaleTransform m_scaleTransform = new ScaleTransform();
        
        private DispatcherTimer m_timer;

        /// <summary>
        /// Identifier taken just before registering the gain callback; GainLevelUpdated skips
        /// callbacks that carry this same identifier.
        /// </summary>
        private Guid m_gainUpdateCallbackID;

        public static readonly DependencyProperty AudioDevicePropertiesProperty = DependencyProperty.Register(
            "AudioDeviceProperties",
            typeof(AudioDeviceWrapper),
            typeof(VUMeter),
            new PropertyMetadata(OnAudioDevicePropertiesChangedCallback));

        public static readonly DependencyProperty GainLevelValueProperty = DependencyProperty.Register(
            "GainLevelValue",
            typeof(int),
            typeof(VUMeter),
            new PropertyMetadata(OnGainLevelValueChangedCallback));

        public static readonly DependencyProperty VULevelValueProperty = DependencyProperty.Register(
            "VULevelValue",
            typeof(double),
            typeof(VUMeter),
            new PropertyMetadata(OnVULevelValueChangedCallback));

        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
            "Orientation",
            typeof(Orientation),
            typeof(VUMeter),
            new PropertyMetadata(Orientation.Vertical, OnOrientationChangedCallback));

        public AudioDeviceWrapper AudioDeviceProperties
        {
            get { return (AudioDeviceWrapper)GetValue(AudioDevicePropertiesProperty); }
            set { SetValue(AudioDevicePropertiesProperty, value); }
        }
        
        public int GainLevelValue
        { 
            get { return (int)GetValue(GainLevelValueProperty); }
            set { SetValue(GainLevelValueProperty, value); }
        }

        public double VULevelValue
        {
            get { return (double)GetValue(VULevelValueProperty); }
            set { SetValue(VULevelValueProperty, value); }
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public VUMeter()
        {
            InitializeComponent();

            m_timer = new DispatcherTimer();
            m_timer.Interval = TimeSpan.FromSeconds(c_maxTimeout);
            m_timer.Tick += new EventHandler(m_timer_Tick);

            // The timer is not started here; it first runs when a level exceeds the held peak.
            UpdateRects();
            UpdateVolumeSliderState();
        }

        private static void OnOrientationChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            try
            {
                if (args.OldValue != args.NewValue)
                {
                    (obj as VUMeter).OnOrientationChanged((Orientation)args.NewValue);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(EventDefinition.Recorder_VUMeterCallback_Exception, ex);
            }
        }

        private static void OnAudioDevicePropertiesChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            try
            {
                var oldValue = (AudioDeviceWrapper)args.OldValue;
                // All gain callbacks on the previous device are removed before the slider is set
                // up against the new one.
                if (oldValue != null)
                {
                    // Remove old gain update callback
                    oldValue.UnregisterAllGainChangedCallbacks();
                }

                (obj as VUMeter).UpdateVolumeSliderState();
            }
            catch (Exception ex)
            {
                Logger.Log(EventDefinition.Recorder_VUMeterCallback_Exception, ex);
            }
        }

        private static void OnGainLevelValueChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            try
            {
               (obj as VUMeter).UpdateAudioDeviceVolume();
            }
            catch (Exception ex)
            {
                Logger.Log(EventDefinition.Recorder_VUMeterCallback_Exception, ex);
            }
        }

        private static void OnVULevelValueChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            try
            {
                (obj as VUMeter).OnVULevelValueChanged();
            }
            catch (Exception ex)
            {
                Logger.Log(EventDefinition.Recorder_VUMeterCallback_Exception, ex);
            }
        }
        
        private void OnVULevelValueChanged()
        {
            if (VULevelValue > m_maxLastValue)
            {
                m_maxLastValue = VULevelValue;
                // Restarting rather than only starting means the hold interval counts from the
                // most recent new peak.
                ResetTimer();
            }

            UpdateRects();
        }

        private void OnOrientationChanged(Orientation newValue)
        {
            if (newValue == Orientation.Horizontal)
            {
                DockPanel.SetDock(VolumeSlider, Dock.Bottom);
                VerticalRectangleRoot.Visibility = System.Windows.Visibility.Collapsed;
                HorizontalRectangleRoot.Visibility = System.Windows.Visibility.Visible;

                VolumeSlider.Orientation = Orientation.Horizontal;
            }
            else
            {
                DockPanel.SetDock(VolumeSlider, Dock.Right);
                VerticalRectangleRoot.Visibility = System.Windows.Visibility.Visible;
                HorizontalRectangleRoot.Visibility = System.Windows.Visibility.Collapsed;

                VolumeSlider.Orientation = Orientation.Vertical;
            }
        }

        private void UpdateAudioDeviceVolume()
        {
            if (AudioDeviceProperties != null)
            {
                // Gain 0–100 becomes a 0.0–1.0 fraction, e.g. 75 gives 0.75; every write also sets
                // the device to unmuted.
                AudioDeviceProperties.VolumeLevel(new AudioDeviceVolumeData()
                {
                    m_fIsMuted = false,
                    m_flMasterVolume = GainLevelValue / 100.0f
                });
            }
        }

        private void UpdateVolumeSliderState()
        {
            if (!UseSlider())
            {
                VolumeSlider.IsEnabled = false;
            }
            else
            {
                VolumeSlider.IsEnabled = true;

                // Reading the device here and assigning GainLevelValue fires
                // OnGainLevelValueChangedCallback, which writes the same volume back to the
                // device.
                AudioDeviceVolumeData volumeData = AudioDeviceProperties.VolumeLevel();
                if (volumeData.m_fIsMuted)
                {
                    GainLevelValue = 0;
                }
                else
                {
                    // Rounds to the nearest percent, e.g. 0.756 becomes 76; a muted device shows 0
                    // instead.
                    GainLevelValue = ((int)Math.Round(100.0 * volumeData.m_flMasterVolume));
                }

                // The identifier is stored before registration so that the first callback can
                // already be compared against it.
                m_gainUpdateCallbackID = AudioDeviceProperties.CallbackIdentifier();
                AudioDeviceProperties.RegisterGainChangedCallback(GainLevelUpdated);
            }

            UpdateRects();
        }

        private void GainLevelUpdated(float volumeLevel, bool isMuted, Guid callbackID)
        {
            if (callbackID != m_gainUpdateCallbackID)
            {
                int gain = 0;

                if (isMuted)
                {
                    gain = 0;
                }
                else
                {
                    gain = (int)Math.Round(100.0 * volumeLevel);
                }

                // BeginInvoke runs the assignment on the control's dispatcher thread, whatever
                // thread the callback arrives on; the new value is then written back to the device
                // as well.
                this.Dispatcher.BeginInvoke(new Action(() => { GainLevelValue = gain; }));
            }
        }

        private void UpdateRects()
        {
            // Number of lit bars, e.g. a level of 0.42 gives round(8.4) = 8, lighting bars 0–7.
            int currentRect = (int)Math.Round(VULevelValue * c_nChildren);
            // Index of the peak bar, capped at the last bar, e.g. a peak of 0.73 gives round(14.6)
            // = 15, then 15 − 1 = 14; a peak of 0 gives −1, which matches no bar.
            int peakRect = Math.Min(c_nChildren, (int)Math.Round(m_maxLastValue * c_nChildren)) - 1;

            // loop over the progress bar boxes, setting them as visible or hidden based on the volume level
            for (int i = 0; i < c_nChildren; ++i)
            {
                // The peak bar stays lit even when it lies above the current level.
                double opacity = (i < currentRect || i == peakRect) ? 1.0 : c_opacity;

                HorizontalRectangleRoot.Children[i].Opacity = opacity;
                VerticalRectangleRoot.Children[i].Opacity = opacity;
            }
        }

        private bool UseSlider()
        {
            // The slider works only when a device is bound and the GainControlEnabled setting is
            // on; otherwise UpdateVolumeSliderState disables it and registers no callback.
            return (AudioDeviceProperties != null) && Recorder.Properties.Settings.Default.GainControlEnabled;
        }

        private void ResetTimer()
        {
            m_timer.Stop();
            m_timer.Start();
        }

        private void m_timer_Tick(object sender, EventArgs e)
        {
            // Stopping makes the timer fire once per peak instead of repeating every second.
            m_timer.Stop();
            m_maxLastValue = 0;
            UpdateRects();
        }
    }
}
