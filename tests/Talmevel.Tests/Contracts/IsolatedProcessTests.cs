using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using Microsoft.CSharp;
using Talmevel.Shared;
using Xunit;

namespace Talmevel.Tests.Contracts
{
    public class IsolatedProcessTests
    {
        /// <summary>
        /// An isolated process as a program registers it: it writes to the file its command line names after its own
        /// name.
        /// </summary>
        public class WriteFileProcess : IIsolatedProcess
        {
            public object Run()
            {
                File.WriteAllText(Environment.GetCommandLineArgs()[2], "ran in " + Process.GetCurrentProcess().Id);
                return null;
            }
        }

        [Fact]
        public void RunChildProcesses_RunsTheRegisteredProcessTheCommandLineNames()
        {
            // The program: it registers its isolated processes and lets RunChildProcesses take over when it is started as
            // a child; otherwise it goes on with its own start (exit code 3 here).
            string program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IsolatedProcessHost.exe");
            string output = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            try
            {
                var parameters = new CompilerParameters(new[] { "System.dll", typeof(IsolatedProcessController).Assembly.Location, typeof(WriteFileProcess).Assembly.Location }, program) { GenerateExecutable = true };
                CompilerResults compiled = new CSharpCodeProvider().CompileAssemblyFromSource(parameters,
                    "class Program { static int Main() { Talmevel.Shared.IsolatedProcessController.Register(typeof(Talmevel.Tests.Contracts.IsolatedProcessTests.WriteFileProcess));" +
                    " Talmevel.Shared.IsolatedProcessController.RunChildProcesses(); return 3; } }");
                Assert.Empty(compiled.Errors);

                Assert.Equal(3, Run(program, "OtherProcess " + output));
                Assert.False(File.Exists(output));
                Assert.Equal(0, Run(program, "WriteFileProcess " + output));
                Assert.StartsWith("ran in ", File.ReadAllText(output));
            }
            finally
            {
                File.Delete(program);
                File.Delete(output);
            }
        }

        private static int Run(string program, string arguments)
        {
            bool mono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(mono ? "mono" : program, mono ? $"\"{program}\" {arguments}" : arguments) { UseShellExecute = false };
            using (Process process = Process.Start(start))
            {
                Assert.True(process.WaitForExit(60000));
                return process.ExitCode;
            }
        }
    }
}
