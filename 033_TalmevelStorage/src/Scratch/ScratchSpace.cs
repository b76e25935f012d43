using System;
using System.IO;
using Talmevel.Common.Helpers;

namespace Talmevel.Storage.Scratch
{
    /// <summary>
    /// A new, empty working folder under the temp folder; Dispose deletes it with everything in it.
    /// </summary>
    public class ScratchSpace : SafeDisposable
    {
        private const string ScratchFolder = "_scratch";

        public ScratchSpace() : this(null)
        {
        }

        /// <param name="name">A name that goes into the folder's name, to tell what uses it.</param>
        public ScratchSpace(string name)
        {
            string folderName = string.IsNullOrEmpty(name) ? Guid.NewGuid().ToString("N") : name + "-" + Guid.NewGuid().ToString("N");
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), ScratchFolder, folderName);
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        /// <summary>
        /// The full path of a file or folder in this scratch space, given relative to it.
        /// </summary>
        public string GetFullPath(string relativePath)
        {
            return PathHelpers.PathCombine(Path, PathHelpers.SanitizePath(relativePath));
        }

        /// <summary>
        /// The full path of a file name not used before in this scratch space, with the given extension.
        /// </summary>
        public string UniqueFilePath(string extension)
        {
            return GetFullPath(Guid.NewGuid().ToString("N") + "." + extension.TrimStart('.'));
        }

        protected override void CleanupDisposableObjects()
        {
            if (Directory.Exists(Path))
            {
                PathHelpers.DeletePath(Path);
            }
        }
    }
}
