using Microsoft.Extensions.Configuration;
using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Settings.LegacyXml
{
    /// <summary>
    /// Represents a top-level node in an application .config in the XML hierarchy.
    /// Allows for queries keyed on assembly (e.g. whatup.exe.Verbose)
    /// </summary>
    internal class TopLevelConfig : IConfiguration
    {
        private readonly IConfiguration legacyXml;

        internal TopLevelConfig(IConfiguration legacyXml)
        {
            this.legacyXml = legacyXml;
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

        /**
         * The "Children" of the configuration as a whole is all configured assemblies
         */
        public IEnumerable<IConfigurationSection> GetChildren()
        {
            // Lists assemblies from both sections, application settings first; duplicate names
            // appear twice.
            return legacyXml.GetSection("applicationSettings").GetChildren().Concat(
                legacyXml.GetSection("userSettings").GetChildren()).Select(
                (configSection) => new AssemblyConfigSection(configSection));
        }

        public Microsoft.Extensions.Primitives.IChangeToken GetReloadToken()
        {
            return legacyXml.GetReloadToken();
        }

        public IConfigurationSection GetSection(string key)
        {
            // When the same assembly appears in both sections, applicationSettings wins;
            // userSettings is used only when no application entry exists.
            var applicationSection = legacyXml.GetSection("applicationSettings").GetSection(key);
            return new AssemblyConfigSection(applicationSection.Exists() ? applicationSection : legacyXml.GetSection("userSettings").GetSection(key));
        }
    }
}
