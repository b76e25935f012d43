using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Talmevel.Common.Utilities
{
    /// <summary>
    /// Provides useful information about where the program is executing.
    /// </summary>
    public class ApplicationContext
    {
        /// <summary>
        /// Returns the ApplicationContext instance for the currently-executing process.
        /// </summary>
        public static ApplicationContext Current => current.Value;

        /// <summary>
        /// Built once, on the first read of Current. Lazy&lt;T&gt; in its default mode also makes
        /// concurrent first reads share one instance.
        /// </summary>
        private static readonly Lazy<ApplicationContext> current;
        private static string SolutionFileName { get; } = "TalmevelCurrent.sln";
        private static string VendoredLibrariesFolderName { get; } = "vendored_libraries";
        protected static readonly Regex SourceTreeExecutionPath;

        static ApplicationContext()
        {
            // Matches forward-slash paths only, so callers convert backslashes first. Example:
            // "C:/src/app/bin/x64/Debug/net472/App.dll" gives ProjectFolder "C:/src/app", Arch
            // "x64", BuildType "Debug", Framework "net472" and Suffix "/App.dll". The Arch folder
            // may be absent.
            SourceTreeExecutionPath = new Regex(@"(?<ProjectFolder>.*)\/bin\/((?<Arch>x86|x64|AnyCPU)\/){0,1}(?<BuildType>[Rr]elease|[Dd]ebug)\/(?<Framework>[^\/\n]*)(?<Suffix>.*)");

            current = new Lazy<ApplicationContext>(() =>
            {
                var currentProcess = Process.GetCurrentProcess();

                // This option is only used in selected unit tests which hook the ApplicationContext.Current.Value
                var entryAssemblyLocation = Assembly.GetEntryAssembly()?.Location;

                // MainModule is the host executable, such as dotnet.exe or a test runner, and can
                // differ from the entry assembly.
                return Create(currentProcess.Id, currentProcess.MainModule?.FileName, entryAssemblyLocation);
            });
        }

        /// <summary>
        /// Platform architecture: x86, x64, or null
        /// </summary>
        public string Arch { get; protected set; }

        /// <summary>
        /// Build Type
        /// </summary>
        public string BuildType { get; protected set; }

        /// <summary>
        /// Absolute path to the "dotnet.exe" or "dotnet" executable when running under the .NET host.
        /// </summary>
        public string DotnetExecutable { get; protected set; }

        /// <summary>
        /// The absolute path for the entry assembly, or null if unmanaged (i.e., the PE is not running a .NET executable)
        /// </summary>
        /// <remarks><![CDATA[Example: "C:/talmevel/publisher_windows_v6.2.2_14961/Publisher/bin/net40/Publisher.exe"]]></remarks>
        /// <seealso cref="IsUnmanaged"/>
        public string EntryAssembly { get; protected set; }

        /// <summary>
        /// Target framework moniker: "net40", "net46", etc.
        /// </summary>
        public string Framework { get; protected set; }

        /// <summary>
        /// Build was created using the "--publish" flag: TRUE / FALSE
        /// </summary>
        public bool IsUnderPublishFolder { get; protected set; }

        /// <summary>
        /// Currently-executing process is descendent of a source tree
        /// </summary>
        public bool IsUnderSourceTree { get { return ProjectFolder != null; } }

        /// <summary>
        /// Currently-executing process is a unit test
        /// </summary>
        public bool IsUnitTest { get { return UnitTestExecutable != null; } }

        /// <summary>
        /// Currently-executing process is not managed code
        /// </summary>
        public bool IsUnmanaged { get { return EntryAssembly == null; } }

        /// <summary>
        /// The ID of the currently-executing PE
        /// </summary>
        public int ProcessId { get; protected set; }

        /// <summary>
        /// Absolute path to the folder that contains csproj file, or null if not running under source tree.
        /// </summary>
        /// <remarks><![CDATA[Example: "C:/talmevel/fxcommon2/fxcommon"]]></remarks>
        /// <seealso cref="IsUnderSourceTree"/>
        public string ProjectFolder { get; protected set; }

        /// <summary>
        /// Absolute path to the folder that contains sln file, or null if not running under source tree.
        /// </summary>
        /// <remarks><![CDATA[Example: "C:/talmevel/fxcommon2"]]></remarks>
        /// <seealso cref="IsUnderSourceTree"/>
        public string SolutionFolder { get; protected set; }

        /// <summary>
        /// Absolute path to main executable of the unit test, or null if not a unit test
        /// </summary>
        /// <remarks><![CDATA[Example: "C:/Users/<user>/AppData/Local/JetBrains/Installations/ReSharperPlatformVs14/ReSharperTestRunner50.exe"]]></remarks>
        public string UnitTestExecutable { get; protected set; }

        /// <summary>
        /// Absolute path to the folder containing vendored libraries, or null if not running under source tree.
        /// </summary>
        /// <remarks><![CDATA[Example: "C:/talmevel/fxcommon2/vendored_libraries/"]]></remarks>
        /// <seealso cref="IsUnderSourceTree"/>
        public string VendoredLibrariesFolder { get; protected set; }

        /// <summary>
        /// Return the ProcessStartInfo object for a specified .NET assembly based on the location of the current application context.
        /// </summary>
        /// <param name="assemblyNameWithoutExtension">Name of .NET assembly (minus the .dll extension)</param>
        /// <param name="defaultFolder">Folder where assembly is to be executed (if the application did not launch from source tree). If unrooted, it is relative to the entry module.</param>
        /// <param name="relativeProjectPath">Folder where assembly is located (if the application did launch from the source tree)</param>
        /// <param name="fallbackArch">Architecture to be used if not known, or null if no default</param>
        public ProcessStartInfo ProcessStartInfo(string assemblyNameWithoutExtension, string defaultFolder, string relativeProjectPath, string fallbackArch)
        {
            string assemblyFolder = null;
            if (IsUnderSourceTree)
            {
                // Rebuilds the bin layout the regex parses:
                // ProjectFolder/relativeProjectPath/bin[/Arch]/BuildType/Framework[/publish].
                // Example: "C:/src/app" with "../tool", x64, Debug and net472 gives
                // "C:/src/app/../tool/bin/x64/Debug/net472".
                assemblyFolder = Path.Combine(ProjectFolder, relativeProjectPath, "bin");
                if (Arch != null)
                {
                    assemblyFolder = Path.Combine(assemblyFolder, Arch);
                }
                else if (fallbackArch != null)
                {
                    // Used only when no Arch folder was found in the current path.
                    assemblyFolder = Path.Combine(assemblyFolder, fallbackArch);
                }
                assemblyFolder = Path.Combine(assemblyFolder, BuildType, Framework);
                if (IsUnderPublishFolder)
                {
                    assemblyFolder = Path.Combine(assemblyFolder, "publish");
                }
            }
            else
            {
                if (Path.IsPathRooted(defaultFolder))
                {
                    assemblyFolder = defaultFolder;
                }
                else
                {
                    // A relative default folder is resolved against the entry assembly's folder,
                    // which an unmanaged process does not have.
                    if (IsUnmanaged)
                    {
                        throw new InvalidOperationException("The program is executing from an unmanaged context, so the default folder must be an absolute path.");
                    }
                    assemblyFolder = Path.Combine(Path.GetDirectoryName(EntryAssembly), defaultFolder);
                }
            }

            // Backslashes from Path.Combine become forward slashes, the form used throughout this
            // class.
            var path = Path.Combine(assemblyFolder, assemblyNameWithoutExtension).Replace("\\", "/");

            ProcessStartInfo result = null;
            // Under the .NET host, the .dll is passed to dotnet as its argument. Otherwise the
            // .exe is started directly.
            if (DotnetExecutable == null)
            {
                result = new ProcessStartInfo(path + ".exe");
            }
            else
            {
                result = new ProcessStartInfo(DotnetExecutable, path + ".dll");
            }

            return result;
        }

        internal static ApplicationContext Create(int currentProcessId, string mainExecutable, string entryAssembly)
        {
            ChkArg.IsNotNull(mainExecutable, nameof(mainExecutable));

            var result = new ApplicationContext();

            result.ProcessId = currentProcessId;
            // Normalised to forward slashes so SourceTreeExecutionPath can match it.
            result.EntryAssembly = entryAssembly?.Replace("\\", "/");

            var assemblyLocation = entryAssembly = result.EntryAssembly;

            mainExecutable = mainExecutable.Replace("\\", "/");
            var mainExecutableName = Path.GetFileName(mainExecutable);
            if (mainExecutableName.EndsWith(".exe") && (mainExecutableName.StartsWith("ReSharperTestRunner") || mainExecutableName.StartsWith("testhost.")))
            {
                result.UnitTestExecutable = mainExecutable;
                if (assemblyLocation == null)
                {
                    assemblyLocation = Assembly.GetExecutingAssembly().Location.Replace("\\", "/");
                }
            }

            if (!string.IsNullOrWhiteSpace(assemblyLocation))
            {
                var match = SourceTreeExecutionPath.Match(assemblyLocation);
                if (match.Success)
                {
                    result.ProjectFolder = match.Groups["ProjectFolder"].Value;
                    result.SolutionFolder = FindSolutionFolder(result.ProjectFolder);
                    result.VendoredLibrariesFolder = Path.Combine(result.SolutionFolder, VendoredLibrariesFolderName);

                    var archGroup = match.Groups["Arch"];
                    // Arch may appear at most once ({0,1}), so a successful group has exactly one
                    // capture.
                    if (archGroup.Success && archGroup.Captures.Count == 1)
                    {
                        result.Arch = archGroup.Captures[0].Value;
                    }

                    result.BuildType = match.Groups["BuildType"].Value;
                    result.Framework = match.Groups["Framework"].Value;

                    var suffix = match.Groups["Suffix"].Value;
                    // A build counts as published only when a "/publish/" folder follows directly
                    // after the framework folder.
                    result.IsUnderPublishFolder = suffix != null && suffix.StartsWith("/publish/");
                }
            }

            // Detected by the main executable's file name, with or without .exe.
            if (mainExecutable.EndsWith("/dotnet") || mainExecutable.EndsWith("/dotnet.exe"))
            {
                result.DotnetExecutable = mainExecutable;
            }

            return result;
        }

        private static string FindSolutionFolder(string projectFolder)
        {
            // The search starts at the project folder's parent and climbs until a folder holds the
            // solution file. At the root GetParent returns null and the loop ends. Example: for
            // "C:/src/app", "C:/src" is checked first, then "C:/".
            string solutionFolder = Path.GetDirectoryName(projectFolder);
            while (!string.IsNullOrWhiteSpace(solutionFolder))
            {
                if (File.Exists(Path.Combine(solutionFolder, SolutionFileName)))
                {
                    break;
                }

                solutionFolder = Directory.GetParent(solutionFolder)?.FullName;
            }

            ChkExpect.IsNotNullOrWhiteSpace(solutionFolder, "Unable to find solution file under current project folder ({0})", projectFolder);
            return solutionFolder;
        }
    }
}
