using System;
using System.Linq;

namespace Talmevel.Shared
{
    /// <summary>
    /// Enum to describe a view of the registry being used in the program
    /// </summary>
    public enum RegistrySettingsView
    {
        /// <summary>
        /// Default registry setting
        /// </summary>
        Default,

        /// <summary>
        /// read from / save to both Default and Duplicate
        /// </summary>
        Duplicate
    }
}
