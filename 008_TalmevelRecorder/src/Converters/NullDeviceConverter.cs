namespace Talmevel.Recorder
{
    using System;
    using System.Windows.Data;
    using Talmevel.Media;

    /// <summary>
    /// Lets a device chooser offer "None": a null device is shown as the stand-in s_nullDevice, and choosing
    /// s_nullDevice sets the bound device to null.
    /// </summary>
    public class NullDeviceConverter : IValueConverter
    {
        /// <summary>
        /// The "None" entry of the device lists.
        /// </summary>
        public static readonly Recordable s_nullDevice = new NullDevice();

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value ?? s_nullDevice;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value == s_nullDevice ? null : value;
        }

        /// <summary>
        /// A device that is no device: it records nothing.
        /// </summary>
        private sealed class NullDevice : Recordable
        {
            public NullDevice()
                : base(new RecordableDeviceDescription { DeviceID = string.Empty, Name = Properties.Resources.Recording_None, MediaType = DeviceMediaType.None }, true, null, false)
            {
            }

            public override bool RecordsStream
            {
                get { return false; }
            }
        }
    }
}
