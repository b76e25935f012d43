using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using StandInServers;
using Talmevel.Cloud.Common.Aws;

namespace System.Runtime.CompilerServices
{
    /// <summary>The compiler's module initializer marker, which net48 doesn't define.</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Talmevel.Tests
{
    /// <summary>
    /// Settings the code reads once per process, set when the test assembly loads, before any test runs, so that no
    /// test depends on which test happened to read them first.
    /// </summary>
    internal static class ProcessSettings
    {
        private static readonly Dictionary<string, int> standInPorts = new Dictionary<string, int>();

        /// <summary>The free port the stand-in addresses of a settings section in web.json were given.</summary>
        public static int StandInPort(string section) => standInPorts[section];

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Initialize()
        {
            // The shared AWS retry policies are built on first use from these: short waits, three retries.
            RetryPolicy.MedianFirstNetworkRetryDelay = TimeSpan.FromMilliseconds(1);
            RetryPolicy.NetworkRetryCount = 3;

            // A stand-in address in web.json that names port 0 of 127.0.0.1 gets a free port, one for each settings
            // section, handed to the settings library as its OVERRIDE_ variable (which wins over web.json). The tests
            // start the stand-in on the port the setting then names.
            var webJson = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "web.json");
            if (!File.Exists(webJson))
            {
                return;
            }
            var anyPort = new Regex(@"(?<=127\.0\.0\.1:)0(?!\d)");
            foreach (var section in JObject.Parse(File.ReadAllText(webJson)).Properties().Where(p => p.Value is JObject))
            {
                foreach (var setting in ((JObject)section.Value).Properties().Where(p => p.Value.Type == JTokenType.String && anyPort.IsMatch((string)p.Value)))
                {
                    if (!standInPorts.TryGetValue(section.Name, out var port))
                    {
                        standInPorts[section.Name] = port = HttpStandIn.FreePort();
                    }
                    Environment.SetEnvironmentVariable($"OVERRIDE_{section.Name}__{setting.Name}", anyPort.Replace((string)setting.Value, port.ToString()));
                }
            }
        }
    }
}
