// Runs one stand-in server by hand: `mono StandInServers.exe <ServerClassName> [port]`, until Enter is pressed.
using System;

namespace StandInServers
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var type = args.Length > 0 ? Type.GetType("StandInServers." + args[0]) : null;
            if (type == null || !typeof(HttpStandIn).IsAssignableFrom(type))
            {
                Console.Error.WriteLine("usage: StandInServers.exe <ServerClassName> [port]");
                return 2;
            }
            var port = args.Length > 1 ? int.Parse(args[1]) : 0;
            using (var server = (HttpStandIn)Activator.CreateInstance(type, port))
            {
                server.Start<HttpStandIn>();
                Console.WriteLine($"{type.Name} listening on {server.BaseUrl}");
                Console.ReadLine();
            }
            return 0;
        }
    }
}
