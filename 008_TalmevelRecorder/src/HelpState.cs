namespace Talmevel.Recorder
{
    /// <summary>
    /// Types of online help the recorder can have.
    /// </summary>
    public enum HelpState : int
    {
        /// <summary>
        /// The numeric values are given explicitly, so renumbering changes any stored or cast
        /// values.
        /// </summary>
        Custom = 0,
        SessionChooser = 1,
        RecordingSetup = 2,
        Recording = 3,
        ManageRecordings = 4,
        Settings = 5,
    }
}
