using System;
using System.IO;
using System.IO.Pipes;

namespace Talmevel.Tests.Network
{
    /// <summary>
    /// Mono's WCF named-pipe listener waits for its next connection on a pool thread, in a pipe named after the
    /// endpoint's path, for up to the binding's receive timeout (10 minutes by default), and closing its ServiceHost
    /// doesn't end that wait. Left so, the test run's AppDomain unloads with the thread still waiting, which can crash
    /// Mono. After a test has closed its host, this connects to the pipe once, and the wait ends. Elsewhere it does
    /// nothing.
    /// </summary>
    internal static class MonoPipeListener
    {
        public static void ReleaseAccept(string endpointAddress)
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                return;
            }
            try
            {
                using (var pipe = new NamedPipeClientStream(".", new Uri(endpointAddress).LocalPath.Substring(1).Replace('/', '\\')))
                {
                    pipe.Connect(1000);
                }
            }
            catch (Exception e) when (e is TimeoutException || e is IOException)
            {
                // Nothing waits on the pipe.
            }
        }
    }
}
