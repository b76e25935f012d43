using Talmevel.Common;
using Talmevel.Numerics.Long1;
using Talmevel.Numerics.Uint1;
using Talmevel.Platform;
using Talmevel.Text;
using System;
using System.IO;
using System.Runtime.InteropServices;
using Talmevel.Log.Application;
using Talmevel.Media.Extensions;

namespace Talmevel.Platform
{
  public static class PlatformUtil
  {
    /// <summary>
    /// Find a executable file given only its name.
    /// </summary>
    /// <param name="target">
    /// The name of an executable file.
    /// </param>
    /// <returns>
    /// The absolute path to the executable file, if found, null otherwise.
    /// </returns>
    public static string FindExecutableOnPath(string target)
    {
      ChkArg.IsNotNullOrWhiteSpace(target, nameof(target));

      string result = null;
      ProcessResult processResult;

      if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
      {
        // Each lookup may take up to 20 seconds; a timeout throws because ThrowIfTimedOut defaults
        // to true.
        ProcessRunner inspectRunner = new ProcessRunner(new TimeSpan(0, 0, 20), null, default, default);
        processResult = inspectRunner.Run("where", TerminalUtil.UnlexArg(target));
      }
      else
      {
        ProcessRunner inspectRunner = new ProcessRunner(new TimeSpan(0, 0, 20), null, default, default);
        processResult = inspectRunner.Run("which", TerminalUtil.UnlexArg(target));
      }

      // A null exit code counts as failure. Only the first line of output is used when several
      // matches are listed.
      if ((processResult.ExitCode ?? -1) == 0)
      {
        // The first location found is returned.
        string[] locations = processResult.Output.Split(new[] {'\n'}, StringSplitOptions.RemoveEmptyEntries);
        if (locations.Length >= 1)
        {
          result = locations[0].Trim();
        }
      }

      return result;
    }

    /// <summary>
    /// Gets whether the specific folder is considered case sensitive by the filesystem..
    /// </summary>
    /// <param name="folder">The folder in question</param>
    public static bool FolderIsCaseSensitive(System.IO.DirectoryInfo folder)
    {
      if (folder == null) throw new System.ArgumentNullException(nameof(folder));

      bool caseSensitive = true;

      // Non-Windows platforms always report true here, even on a case-insensitive filesystem.
      if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
      {
        if (folder.Exists)
        {
          ProcessRunner processRunner = new ProcessRunner(new TimeSpan(0, 0, 30), null, default, default);
          // The folder path is wrapped in quotes without escaping, so a path containing a quote
          // would break the arguments.
          ProcessResult processResult = processRunner.Run("fsutil.exe", "file queryCaseSensitiveInfo \"" + folder.FullName + "\"");

          if (processResult.ExitCode != 0) caseSensitive = false;
          // This overwrites the result set on the line above, so the exit code has no effect and
          // only the output's ending decides.
          caseSensitive = processResult.Output.EndsWith("enabled.");
        }
        else
        {
          // A folder that does not exist is treated as case-insensitive.
          caseSensitive = false;
        }
      }

      // On Unix platforms, it's possible that the underlying filesystem is set up to be case-
      // insensitive. This is specially common with macOS (called APFS in macOS terminology).

      return caseSensitive;
    }

    /// <summary>
    /// Determines whether two paths are strictly the same entity.
    /// </summary>
    /// <param name="a">The first path.</param>
    /// <param name="b">The second path.</param>
    /// <returns>true if they are the same; false otherwise.</returns>
    public static bool PathsAreEqual(FileSystemInfo a, FileSystemInfo b)
    {
      // Compares name by name while walking up through the parents, so both chains must have the
      // same depth.
      bool result = false;

      if (a == null && b == null)
      {
        // a and b are null. Return true.
        result = true;
      }
      else if ((a == null) || (b == null))
      {
        // One is null, the other not. Return false.
        result = false;
      }
      else if (a.Name == b.Name)
      {
        // We have a match (including character case) and thus identical.
        result = PathsAreEqual(a.GetParentFolder(), b.GetParentFolder());
      }
      else if (string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase) == 0)
      {
        // We're a match on the string but not on character case.
        DirectoryInfo aParent = a.GetParentFolder();
        DirectoryInfo bParent = b.GetParentFolder();

        // When exactly one parent is null, the result stays false.
        if (aParent == null && bParent == null)
        {
          // Both are null. We've already checked names are the same.
          result = true;
        }
        else if ((aParent != null) && (bParent != null))
        {
          // If none of the filesystems are case-sensitive, the files are identical.
          result = PathsAreEqual(aParent, bParent) && !FolderIsCaseSensitive(aParent) && !FolderIsCaseSensitive(bParent);
        }
      }

      return result;
    }

    private static readonly Lazy<bool> isWindows = new Lazy<bool>(() => RuntimeInformation.IsOSPlatform(OSPlatform.Windows));
    public static bool IsWindows => isWindows.Value;

    /// <summary>
    /// Sets whether the specified folder on the filesystem is case sensitive.
    /// </summary>
    /// <param name="folder">The folder in question.</param>
    /// <param name="caseSensitive">true to make the folder case-sensitive; false otherwise.</param>
    public static void SetCaseSensitivity(DirectoryInfo folder, bool caseSensitive)
    {
      if (folder == null) throw new ArgumentNullException(nameof(folder));

      // Outside Windows, asking for case-sensitive does nothing and succeeds; only the
      // case-insensitive request throws.
      if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
      {
        string caseSensitivityText = caseSensitive ? "enable" : "disable";

        ProcessRunner processRunner = new ProcessRunner(new TimeSpan(0, 0, 30), null, default, default);
        ProcessResult processResult = processRunner.Run(@"fsutil.exe", "file setCaseSensitiveInfo \"" + folder.FullName + "\" " + caseSensitivityText);
        if (processResult.ExitCode != 0) throw new InvalidOperationException(processResult.ToString());
      }
      else if (!caseSensitive)
      {
        throw new InvalidOperationException(@"Posix filesystem cannot be made case-insensitive.");
      }
    }
  }
}
