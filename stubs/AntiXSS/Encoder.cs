// Stand-in for the AntiXSS library's Microsoft.Security.Application.Encoder (no registry serves it).
// Only the members the code calls.
using System;

namespace Microsoft.Security.Application
{
    /// <summary>Encodes text for safe use in URLs.</summary>
    public static class Encoder
    {
        /// <summary>
        /// Percent-encodes every character but letters, digits and "-._~" (UTF-8), so the result is safe in a query
        /// string; null gives an empty string.
        /// </summary>
        public static string UrlEncode(string input)
        {
            return input == null ? string.Empty : Uri.EscapeDataString(input);
        }
    }
}
