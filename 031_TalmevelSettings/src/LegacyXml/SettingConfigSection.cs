using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;
using System;
using System.Collections.Generic;

namespace Talmevel.Settings.LegacyXml
{
    /// <summary>
    /// Represents a <setting> section in the appropriate .config
    /// </summary>
    internal class SettingConfigSection : IConfigurationSection
    {
        private readonly IConfigurationSection settingSection;

        public SettingConfigSection(IConfigurationSection section, String parentPath)
        {
            this.settingSection = section;
            // The path is built from the parent assembly path, for example app.exe:Verbose.
            this.Path = parentPath + ":" + Key;
        }

        public string this[string key]
        {
            get
            {
                return GetSection(key).Value;
            }
            set
            {
                GetSection(key).Value = value;
            }
        }

        public string Key => settingSection.Key;

        public string Path { get; }
        public string Value
        {
            get
            {
                // The 'Value' of a setting section is the inner value of the <value> tag, but 
                // that's represented as a subsection by the ConfigurationBuilder
                return settingSection["value"];
            }
            set
            {
                settingSection["value"] = value;
            }
        }

        public IEnumerable<IConfigurationSection> GetChildren()
        {
            // Legacy-style settings have no children sections
            return new List<IConfigurationSection>();
        }

        public IChangeToken GetReloadToken()
        {
            return settingSection.GetReloadToken();
        }

        public IConfigurationSection GetSection(string key)
        {
            // Throws instead of returning an empty section, so callers that walk deeper fail
            // loudly.
            throw new NotSupportedException("Legacy settings have no subsections.");
        }
    }
}
