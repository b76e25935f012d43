namespace Talmevel.Recorder
{
    /// <summary>
    /// Describes manager tabs
    /// </summary>
    public enum ManagerTab
    {
        /// <summary>
        /// CreateRecording is zero and so the default tab value.
        /// </summary>
        CreateRecording,
        ManageRecordings,
        Settings
    }
}
