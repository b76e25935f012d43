/*
 * Two registry settings views, Default valued 0 and Duplicate valued 1.
 */
using Microsoft.Win32;
using Talmevel.Shared;

namespace Talmevel.Shared.Registry
{
    public enum RegistrySettingsView
    {
        Default,
        Duplicate
    }
}
