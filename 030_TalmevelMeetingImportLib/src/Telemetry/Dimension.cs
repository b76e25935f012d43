namespace Talmevel.Telemetry
{
    /// <summary>
    /// A name and value that a metric is broken down by, such as MeetingIntegration = Zoom.
    /// </summary>
    public class Dimension
    {
        public Dimension(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; }

        public override string ToString() => $"{Name}={Value}";
    }
}
