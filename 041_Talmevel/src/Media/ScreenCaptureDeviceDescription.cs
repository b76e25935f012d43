using System;

namespace Talmevel.Media
{
    /// <summary>
    /// A point on the virtual desktop (the top-left corner of a monitor).
    /// </summary>
    [Serializable]
    public struct Coordinate : IEquatable<Coordinate>
    {
        public int X { get; set; }

        public int Y { get; set; }

        public bool Equals(Coordinate other)
        {
            return X == other.X && Y == other.Y;
        }

        public override bool Equals(object obj)
        {
            return obj is Coordinate && Equals((Coordinate)obj);
        }

        public override int GetHashCode()
        {
            return (X * 397) ^ Y;
        }

        public static bool operator ==(Coordinate left, Coordinate right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Coordinate left, Coordinate right)
        {
            return !left.Equals(right);
        }
    }

    /// <summary>
    /// The recorder's capture of one monitor: every screen capture shares the device ID, and the monitor is told
    /// by its name and bounds.
    /// </summary>
    [Serializable]
    public class ScreenCaptureDeviceDescription : RecordableDeviceDescription
    {
        /// <summary>
        /// For the manifest serializer.
        /// </summary>
        public ScreenCaptureDeviceDescription()
        {
        }

        public ScreenCaptureDeviceDescription(string screenName, int left, int top, int width, int height, bool isPrimaryScreen, string deviceId)
        {
            DeviceID = deviceId;
            Name = screenName;
            MediaType = DeviceMediaType.ScreenCapture;
            ProvidesVideo = true;
            ProvidesAudio = false;
            Left = left;
            Top = top;
            VideoWidth = width;
            VideoHeight = height;
            IsPrimaryScreen = isPrimaryScreen;
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public bool IsPrimaryScreen { get; set; }

        /// <summary>
        /// The monitor's top-left corner.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Coordinate OriginCoordinate
        {
            get { return new Coordinate { X = Left, Y = Top }; }
        }
    }
}
