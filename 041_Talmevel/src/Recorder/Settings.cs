namespace Talmevel.Recorder
{
    /// <summary>
    /// The recorder's settings under the short name its files use ("Settings.Default"): inside Talmevel.Recorder
    /// that name would otherwise reach the Talmevel.Settings namespace before the imported Properties.Settings.
    /// </summary>
    public static class Settings
    {
        public static Properties.Settings Default
        {
            get { return Properties.Settings.Default; }
        }
    }
}
