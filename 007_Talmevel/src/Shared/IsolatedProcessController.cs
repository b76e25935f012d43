/*
 * Lets one executable also act as a child process. Types are registered under their short type
 * name; at startup, RunChildProcesses looks for a registered name on the command line, runs that
 * type as an IIsolatedProcess and exits.
 */
using System;
using System.Collections.Generic;

namespace Talmevel.Shared
{
    public static class IsolatedProcessController
    {
        static Dictionary<string, Type> Processes = new Dictionary<string, Type>();

        /// <summary>
        /// A later type with the same short Name replaces the earlier one, even if it comes from
        /// another namespace.
        /// </summary>
        public static void Register(params Type[] types)
        {
            foreach (Type type in types)
            {
                string name = GetCommandLineName(type);
                Processes[name] = type;
            }
        }

        public static void RunChildProcesses()
        {
            string[] commandLine = System.Environment.GetCommandLineArgs();
            // Needs exactly three arguments, where the first is the program path, so "app.exe
            // Worker x" runs the type registered as Worker; the third argument is not read here.
            // Any other command line returns without doing anything.
            if (commandLine != null && 
                commandLine.Length == 3 && 
                Processes.ContainsKey(commandLine[1]))
            {
                // A type that is not an IIsolatedProcess yields null and returns without exiting.
                IIsolatedProcess process = Activator.CreateInstance(Processes[commandLine[1]]) as IIsolatedProcess;
                if (process != null)
                {
                    process.Run();
                    System.Environment.Exit(0);
                }
            }
        }

        private static string GetCommandLineName(Type type)
        {
            return type.Name;
        }
    }
}
