/*
 * Exposes the machine name and whether the JenkinsBuild environment variable is set to any value.
 */
using System;

namespace Talmevel.Common.Utilities
{
    public static class EnvironmentUtil
    {
        public static string MachineName => Environment.MachineName;

        public static bool IsJenkinsBuild => Environment.GetEnvironmentVariable("JenkinsBuild") != null;
    }
}
