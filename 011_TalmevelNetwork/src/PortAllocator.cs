namespace Talmevel.Network
{
    using Talmevel.Common.Helpers;
    using Talmevel.Shared;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;

    /// <summary>
    /// Picks random ports in a configured range and keeps the named AppMutex for each chosen port
    /// until Release.
    /// </summary>
    public class PortAllocator
    {
        // Used to protect the socketsInUse dictionary, since PortAllocator has more than one client potentially
        private static Dictionary<int, AppMutex> socketsInUse = new Dictionary<int, AppMutex>();

        /// <summary>
        /// Tries to find a port within Talmevel.Network.Properties.Settings.Default.BroadcastTunnelSocketRange and returns it.
        /// </summary>
        /// <returns>Integer, the port found.</returns>
        public static int Find()
        {
            Random random = new Random();
            int numTries = 0;

            //We try 10% of the ports before failing, but avoid endless hangs here to be safe.
            for (; numTries < Talmevel.Network.Properties.Settings.Default.BroadcastTunnelSocketRange / 10; numTries++)
            {
                // The upper bound is exclusive, so candidates run from Base to Base + Range - 1,
                // and repeats are possible.
                int socket = random.Next(Talmevel.Network.Properties.Settings.Default.BroadcastTunnelSocketBase,
                    Talmevel.Network.Properties.Settings.Default.BroadcastTunnelSocketBase + Talmevel.Network.Properties.Settings.Default.BroadcastTunnelSocketRange);

                if (IsPortAvailable(socket))
                {
                    AppMutex socketMutex = new AppMutex("TalmevelPortAllocator_" + socket, false);
                    
                    //We're checking ownership here rather than a yield return because C# doesn't like doing both in the same method.
                    if (socketMutex.IsOwned)
                    {
                        //We can lock here because we aren't yielding
                        lock (socketsInUse)
                        {
                            socketsInUse.Add(socket, socketMutex);
                            return socket;
                        }
                    }
                    else
                    {
                        // The mutex is not owned, so it is disposed and another port is tried.
                        socketMutex.SafeDispose();
                    }
                }
            }

            Talmevel.LoggerLib.Logger.Error("PortAllocator failed to find an available socket in the range {0} to {1} after trying {2} times.  " +
                "Returning 0 so that instantiating code will still create a valid port, even if we can't find it.",
                Talmevel.Network.Properties.Settings.Default.BroadcastTunnelSocketBase,
                Talmevel.Network.Properties.Settings.Default.BroadcastTunnelSocketBase + Talmevel.Network.Properties.Settings.Default.BroadcastTunnelSocketRange,
                numTries);
            // 0 means no port was found after every try.
            return 0;
        }


        /// <summary>
        /// Tells PortAllocator that we are done with this socket, so that it will
        /// offer it to a different process in the future.
        /// </summary>
        /// <param name="socket">The socket that should be released.</param>
        public static void Release(int socket)
        {
            // Releasing an unknown port does nothing; the mutex is disposed outside the lock.
            AppMutex socketMutex = null;
            lock (socketsInUse)
            {
                socketsInUse.TryGetValue(socket, out socketMutex);
                socketsInUse.Remove(socket);
            }
            if (socketMutex != null)
            {
                socketMutex.Dispose();
            }
        }

        /// <summary>
        /// This checks whether the specified port is listening already.
        /// </summary>
        /// <param name="port">The port that we're checking.</param>
        /// <returns>The method returns true if the port in question is not yet open; false otherwise.</returns>
        private static bool IsPortAvailable(int port)
        {
            bool isAvailable = false;
            using (Socket theSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                try
                {
                    IPEndPoint theEndPoint = new IPEndPoint(IPAddress.Any, port);
                    // Any exception from Bind or Listen counts as unavailable; the using block
                    // closes the test socket before returning.
                    theSocket.Bind(theEndPoint);
                    theSocket.Listen(100);
                    isAvailable = true;
                }
                catch (Exception) { }
            }
            return isAvailable;
        }
    }
}
