namespace Talmevel.Recorder
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Talmevel.Common;

    /// <summary>
    /// Provides methods to repair faulty user config files using settings from an assembly's .config XML file.
    /// </summary>
    /// <remarks>
    /// Note that the user config file may have multiple duplicated versions found in application data.
    /// This is a logical grouping to avoid passing around many parameters.
    /// </remarks>
    public class UserConfigRepairer
    {
        /// <summary>
        /// The full path to the executable assembly.
        /// For example, "C:\Program Files\Talmevel\Recorder\12.0.245. 2344\Recorder.exe".
        /// This specifies the assembly name, which may have been truncated due to file name length, and its version number.
        /// Note that by design this version number may not appear to be ordinal when parsed as a typical version string; 
        /// e.g. 10.0.9999.1234 may be older than 10.0.1234.0, based on how it was parsed by the assembly itself at runtime.
        /// </summary>
        public string AssemblyFileName { get; }

        /// <summary>
        /// The name of the user config file for the assembly.  For example, "user.config".
        /// </summary>
        public string UserConfigFileName { get; }

        /// <summary>
        /// The path to the Roaming folder.
        /// This specifies the root path to a company name folder and its contents.
        /// This should not include the company name folder itself.
        /// For example, "C:\Users\UserName\AppData\Roaming".
        /// </summary>
        public string RoamingApplicationDataPath { get; }

        /// <summary>
        /// The path to the LocalLow folder.
        /// This specifies the root path to a company name folder and its contents.
        /// This should not include the company name folder itself.
        /// For example, "C:\Users\UserName\AppData\LocalLow".
        /// </summary>
        public string LocalApplicationDataPath { get; }

        /// <summary>
        /// The collection of company names to use to construct the relative path to the user config files under the applicationDataPath.
        /// When specifying multiple folder names in the collection, the folder names are concatenated in order, which results
        /// in a relative path where each folder name is nested under the previously nested folder.  This allows specifying a
        /// company name as well as a product name, which provides a way for company name upgrades to maintain user configurations.
        /// </summary>
        public IEnumerable<string> CompanyDirectoryNames { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserConfigRepairer"/> class with default values for all parameters except
        /// the assembly name, which is required.
        /// </summary>
        /// <param name="assemblyFileName">The full path to the executable assembly.</param>
        /// <exception cref="ArgumentNullException"><paramref name="assemblyFileName"/> is a null reference.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="assemblyFileName"/> is empty or consists only of white-space characters.</exception>
        /// <remarks>
        /// When constructing an instance using this constructor, the user config file name, paths for known application data, and
        /// list of company names are set to default values used for typical applications.
        /// When using this constructor, it is not necessary to set the AssemblyFileName property again before using instance methods.
        /// </remarks>
        public UserConfigRepairer(string assemblyFileName)
            : this(assemblyFileName, UserConfigHelper.DefaultUserConfigFileName, UserConfigHelper.GetDefaultRoamingApplicationDataPath(), UserConfigHelper.GetDefaultLocalApplicationDataPath(), UserConfigHelper.DefaultCompanyDirectoryNames)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserConfigRepairer"/> class with the given values for all parameters.
        /// </summary>
        /// <param name="assemblyFileName">The full path to the executable assembly.</param>
        /// <param name="userConfigFileName">The name of the user config file for the assembly.  For example, "user.config".</param>
        /// <param name="roamingApplicationDataPath">
        /// The path to the Roaming folder.
        /// This specifies the root path to the company name folder and its contents, without including the company name folder itself.
        /// For example, "C:\Users\UserName\AppData\Roaming".
        /// </param>
        /// <param name="localApplicationDataPath">
        /// The path to the LocalLow folder.
        /// This specifies the root path to the company name folder and its contents, without including the company name folder itself.
        /// For example, "C:\Users\UserName\AppData\LocalLow".
        /// </param>
        /// <param name="companyDirectoryNames">The collection of company names to use to construct the relative path to the user config files under the applicationDataPath.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="assemblyFileName"/> is a null reference.
        /// -or-
        /// <paramref name="userConfigFileName"/> is a null reference.
        /// -or-
        /// <paramref name="roamingApplicationDataPath"/> is a null reference.
        /// -or-
        /// <paramref name="localApplicationDataPath"/> is a null reference.
        /// -or-
        /// <paramref name="companyDirectoryNames"/> is a null reference.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="assemblyFileName"/> is empty or consists only of white-space characters.
        /// -or-
        /// <paramref name="userConfigFileName"/> is empty or consists only of white-space characters.
        /// -or-
        /// <paramref name="roamingApplicationDataPath"/> is empty or consists only of white-space characters.
        /// -or-
        /// <paramref name="localApplicationDataPath"/> is empty or consists only of white-space characters.
        /// -or-
        /// <paramref name="companyDirectoryNames"/> is empty or contains null elements.
        /// </exception>
        /// <remarks>
        /// When using this constructor, it might be necessary to set the AssemblyFileName property again before using instance methods.
        /// </remarks>
        public UserConfigRepairer(string assemblyFileName, string userConfigFileName, string roamingApplicationDataPath, string localApplicationDataPath, IEnumerable<string> companyDirectoryNames)
        {
            ChkArg.IsNotNullOrWhiteSpace(assemblyFileName, nameof(assemblyFileName));
            ChkArg.IsNotNullOrWhiteSpace(userConfigFileName, nameof(userConfigFileName));
            ChkArg.IsNotNullOrWhiteSpace(roamingApplicationDataPath, nameof(roamingApplicationDataPath));
            ChkArg.IsNotNullOrWhiteSpace(localApplicationDataPath, nameof(localApplicationDataPath));
            ChkArg.IsNotNull(companyDirectoryNames, nameof(companyDirectoryNames));
            // Any() enumerates the sequence once before it is copied below, so a sequence that can
            // only be enumerated once would arrive empty at the copy.
            ChkArg.IsTrue(companyDirectoryNames.Any(), "{0} must not be empty.", nameof(companyDirectoryNames));

            this.AssemblyFileName = assemblyFileName;
            this.UserConfigFileName = userConfigFileName;
            this.RoamingApplicationDataPath = roamingApplicationDataPath;
            this.LocalApplicationDataPath = localApplicationDataPath;
            // The collection is copied into a list so a lazy or caller-owned sequence is
            // enumerated once here and later changes to it do not alter which folders are reset.
            this.CompanyDirectoryNames = new List<string>(companyDirectoryNames);
        }

        /// <summary>
        /// Moves away all user config files found in the predetermined application data path, returning a final result.
        /// Primarily, this intends to address cases where the user config contains invalid data such as unreadable characters
        /// and may fail to open or read itself, preventing app startup.
        /// By moving away the file, the application will create a new default version of its own user config, which should be 
        /// valid, assuming it is able to write this new file out.  Normally, errors shouldn't occur at this point, so the user
        /// configuration can be reset again in such cases (and again until it is fixed).  An exception can also be returned
        /// to the caller.
        /// </summary>
        /// <param name="exception">If an exception occurred, this returns that exception details to the caller.</param>
        /// <returns>True if user config files were moved away; otherwise, false.</returns>
        /// <remarks>
        /// The user config file may have multiple versions found in application data,
        /// as that may be the case during product upgrades or certain installer operations.
        /// </remarks>
        public bool ResetConfiguration(out Exception exception)
        {
            var result = false;
            exception = null;
            var exceptions = new List<Exception>();

            // Every company folder is tried under both roots even after a failure, so one
            // unreadable folder does not stop the others from being reset.
            foreach (var applicationDataPath in new[] { this.RoamingApplicationDataPath, this.LocalApplicationDataPath })
            {
                foreach (var companyDirectoryName in this.CompanyDirectoryNames)
                {
                    // The results are OR-ed together, so the method returns true if any single
                    // call moved a file, even when other calls failed.
                    result |= ResetConfigurationsUnderApplicationDataPath(applicationDataPath, companyDirectoryName, out var subException);
                    if (subException != null)
                    {
                        exceptions.Add(subException);
                    }
                }
            }

            // A single failure is passed on as is, and only two or more are wrapped, so callers
            // that inspect the exception type see the original one in the common case.
            if (exceptions.Count == 1)
            {
                exception = exceptions[0];
            }
            else if (exceptions.Count > 1)
            {
                exception = new AggregateException("Multiple exceptions encountered.", exceptions);
            }
            
            // A true result can come back alongside a non-null exception when some folders were
            // reset and others failed.
            return result;
        }

        /// <summary>
        /// Moves away user config files found in the given application data path, returning a final result along with any sub-results.
        /// </summary>
        /// <param name="applicationDataPath">
        /// The path to the application data folder.
        /// This specifies the root path to a company name folder and its contents.
        /// This should not include the company name folder itself.
        /// </param>
        /// <param name="companyDirectoryName">The company name to use to construct the relative path to the company user config files under the applicationDataPath.</param>
        /// <param name="exception">If an exception occurred, this returns that exception details to the caller.</param>
        /// <returns>True if user config files were moved away; otherwise, false.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="applicationDataPath"/> is a null reference.
        /// -or-
        /// <paramref name="companyDirectoryName"/> is a null reference.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="applicationDataPath"/> is empty or consists only of white-space characters.
        /// -or-
        /// <paramref name="companyDirectoryName"/> is empty or consists only of white-space characters.
        /// </exception>
        /// <remarks>
        /// The user config file may have multiple versions found in application data,
        /// as that may be the case during product upgrades or certain installer operations.
        /// </remarks>
        public bool ResetConfigurationsUnderApplicationDataPath(string applicationDataPath, string companyDirectoryName, out Exception exception)
        {
            // These argument checks sit outside the try block, so invalid arguments throw to the
            // caller instead of being returned as the out exception.
            ChkArg.IsNotNullOrWhiteSpace(applicationDataPath, nameof(applicationDataPath));
            ChkArg.IsNotNullOrWhiteSpace(companyDirectoryName, nameof(companyDirectoryName));
            var result = false;
            exception = null;

            // Any exception is caught and handed back through the out parameter rather than
            // thrown. Files moved before the failure stay moved and are still reported through
            // result.
            try
            {
                // This loop attempts to find all sub-folders in this combined path.
                // Here, this represents multiple folders, and their contents may vary,
                // with more or less appearing as subfolders over time.  Generally, this shouldn't happen.
                // In a normal configuration, each folder and its contents come from a different version of the executable (and therefore an older installation).
                var configFolderPath = Path.Combine(applicationDataPath, companyDirectoryName);
                if (Directory.Exists(configFolderPath))
                {
                    // The prefix is cut to UserConfigHelper.MaximumAssemblyNameLength characters
                    // before the "_*" suffix is added. For example, with a limit of 25, a
                    // 30-character name keeps its first 25 characters followed by "_*", and a
                    // shorter name is used whole.
                    var assemblyName = Path.GetFileName(this.AssemblyFileName);
                    var searchPattern = assemblyName.Substring(0, Math.Min(UserConfigHelper.MaximumAssemblyNameLength, assemblyName.Length)) + "_*";
                    // Each matching executable folder is expected to hold one subfolder per
                    // version, and the config file is looked for one level below it. Files at any
                    // other depth are not touched.
                    foreach (var executableFolderPath in Directory.EnumerateDirectories(configFolderPath, searchPattern))
                    {
                        // Get the common UserConfig path with known filename, as well as a subfolder related to Assembly version info.
                        foreach (var versionFolderPath in Directory.EnumerateDirectories(executableFolderPath))
                        {
                            var userConfigPath = Path.Combine(versionFolderPath, this.UserConfigFileName);
                            if (File.Exists(userConfigPath))
                            {
                                // Indicate that the file was moved away, but go ahead and add the extra date/time stamp for documentation purposes.
                                var destinationFileName = this.UserConfigFileName + ".backup." + DateTime.UtcNow.ToString("yyyy-MM-dd-HH-mm-ss");
                                // versionFolderPath is already rooted, so Path.Combine drops
                                // executableFolderPath and the backup lands beside the original
                                // file in the version folder.
                                var destinationPath = Path.Combine(executableFolderPath, versionFolderPath, destinationFileName);
                                
                                // File.Move throws if the destination already exists. The catch
                                // below then ends the scan of this company folder, so later
                                // version folders are left unmoved.
                                File.Move(userConfigPath, destinationPath);
                                // result is set only after the move succeeds, so a failed move
                                // leaves the file in place and does not count as a reset.
                                result = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            return result;
        }
    }
}
