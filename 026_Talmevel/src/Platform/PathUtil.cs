using Talmevel.Common;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Talmevel.Platform
{
  public static class PathUtil
  {
    /// <summary>
    /// Returns true if every folder node in `path' matches every node in `folder'. Both `folder'
    /// and `path' must be specified both as relative paths, or both as absolute paths. In either
    /// case, both paths cannot contain any `..' folder nodes.
    /// </summary>
    /// <param name="folder">
    /// A file path.
    /// </param>
    /// <param name="path">
    /// A file path.
    /// </param>
    public static bool FolderContainsPath(string folder, string path)
    {
      // Windows paths are compared without regard to case and all other platforms with it,
      // whatever the filesystem actually does.
      return FolderContainsPath(folder, path, RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
    }

    /// <summary>
    /// Returns true if every folder node in `path' matches every node in `folder'. Both `folder'
    /// and `path' must be specified both as relative paths, or both as absolute paths. In either
    /// case, both paths cannot contain any `..' folder nodes.
    /// </summary>
    /// <param name="folder">
    /// A file path.
    /// </param>
    /// <param name="path">
    /// A file path.
    /// </param>
    /// <param name="stringComparison">
    /// The comparison used for each node. The overload without it uses case-insensitive on Windows and case-sensitive everywhere else.
    /// </param>
    public static bool FolderContainsPath(string folder, string path, StringComparison stringComparison)
    {
      ChkArg.IsNotNullOrWhiteSpace(folder, nameof(folder));
      ChkArg.IsNotNullOrWhiteSpace(path, nameof(path));

      // Rooted and relative paths cannot be matched node by node, so mixing them is rejected.
      if (Path.IsPathRooted(folder) != Path.IsPathRooted(path)) throw new InvalidOperationException($"The arguments \"{folder}\" and \"{path}\" can be specified as two absolute paths, or two relative paths; but you cannot specify a mixture of both.");

      bool result = true;
      // Both separators are accepted and empty nodes are dropped, so "a//b/" gives the nodes "a"
      // and "b".
      string[] pathNodes = path.Split(new[] {'\\', '/'}).Where(x => x != "").ToArray();
      string[] folderNodes = folder.Split(new[] {'\\', '/'}).Where(x => x != "").ToArray();

      // The path must have more nodes than the folder, so a folder never contains itself.
      if (pathNodes.Length <= folderNodes.Length)
      {
        result = false;
      }
      else
      {
        for (int i = 0; i < folderNodes.Length; i++)
        {
          string pathNode = pathNodes[i];
          string folderNode = folderNodes[i];

          bool isPathNodeDot = pathNode == ".."; bool isFolderNodeDot = folderNode == "..";
          // Two ".." nodes at the same position do not throw; they fall through to a normal
          // comparison.
          if (isPathNodeDot ^ isFolderNodeDot) throw new ArgumentException($"Paths cannot contain a \"..\" node.");

          result = pathNode.Equals(folderNode, stringComparison);
          if (!result) break;
        }
      }

      return result;
    }
  }
}
