/*
 * Wraps one assembly section of a legacy .config so that its <setting> entries read as direct
 * children. Lookups and enumeration go through the section's setting node, where the XML provider
 * keys each entry by its name attribute. Each result is wrapped as a SettingConfigSection whose
 * path hangs off this section's key.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Settings.LegacyXml
{
    
    /// <summary>
    /// Represents an enabled <assembly> section in app.config
    /// </summary>
    internal class AssemblyConfigSection : IConfigurationSection
    {
        /// <summary>
        /// Look at this for docs https://code.msdn.microsoft.com/AppSettings-section-in-b97c8e05#content
        /// </summary>
        private readonly IConfigurationSection assemblySection;

        public AssemblyConfigSection(IConfigurationSection section)
        {
            this.assemblySection = section;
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

        public string Key => assemblySection.Key;

        /// <summary>
        /// The path is just the section key. For key "MyApp.Settings", a child setting "Verbose"
        /// gets the path "MyApp.Settings:Verbose".
        /// </summary>
        public string Path => Key;

        public string Value
        {
            // An assembly section holds only settings, so it has no value of its own.
            get { return null; }
            set
            {
                throw new NotSupportedException("Legacy assembly configs have no values");
            }
        }

        /**
         * The "Children" of an assembly section are exclusively <setting> settings
         */
        public IEnumerable<IConfigurationSection> GetChildren()
        {
            return assemblySection.GetSection("setting").GetChildren().Select((configSection) => new SettingConfigSection(configSection, Path));
        }

        public IChangeToken GetReloadToken()
        {
            return assemblySection.GetReloadToken();
        }

        public IConfigurationSection GetSection(string key)
        {
            return new SettingConfigSection(assemblySection.GetSection("setting").GetSection(key), Path);
        }
    }
}
