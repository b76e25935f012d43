namespace Talmevel.Settings
{
    /// <summary>
    /// DO NOT USE THIS CLASS, it only exists to have something to put the canary string in.
    /// Unit tests need to specify a type, but it doesn't actually matter which type.
    /// If your class isn't in Talmevel.Settings, then copy Settings.cs to your project and delete it there.
    /// This prevents the canary unit test from accidentally checking your settings class.
    /// </summary>
    public class Settings : SettingsProvider<Settings>
    {
        /// <summary>
        /// A distinctive default value lets tests notice when an override has actually been
        /// applied.
        /// </summary>
        public string CanaryString { get; private set; } = "Default value";
    }
}
