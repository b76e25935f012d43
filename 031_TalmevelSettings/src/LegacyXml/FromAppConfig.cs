using System;

namespace Talmevel.Settings.LegacyXml
{

    /// <summary>
    /// Attribute declaring a class or property in <see cref="SettingsProvider"/> to be overridable by an
    /// applicationSettings or userSettings section in App.config
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class FromAppConfig : Attribute
    {
        /// <summary>
        /// Name of the assembly or section element under applicationSettings or userSettings to
        /// read from.
        /// </summary>
        public readonly string AppConfigSection;

        public FromAppConfig(string section)
        {
            this.AppConfigSection = section;
        }
    }
}
