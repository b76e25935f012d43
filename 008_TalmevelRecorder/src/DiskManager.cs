namespace Talmevel.Recorder
{
    using System;
    using System.Linq;
    using System.IO;
    using Talmevel.Shared;


   public class DiskManager
    {
        public DiskManager() { }

        public string Path { get; set; }

        /// <summary>
        /// Method used to check for validity of a given path. Checks that the path is on a logical drive and is writable
        /// </summary>
        /// <param name="path">Path which needs to be checked</param>
        /// <returns>True if its a valid path</returns>
        public static bool ValidateRecordingPath(string path)
        {
            bool returnValue = false;

            try
            {
                string[] logicalDriveNames = Directory.GetLogicalDrives();

                // Only paths that start with a drive root such as "C:\" pass, so relative and UNC
                // paths are rejected without touching the disk.
                if (logicalDriveNames.Any(s => path.StartsWith(s, StringComparison.InvariantCultureIgnoreCase)))
                {
                    // Creates the folder if it is missing, so validating a path can leave a new
                    // directory behind even when the write check then fails.
                    Directory.CreateDirectory(path);

                    var dummiFilePathName = System.IO.Path.Combine(path, System.IO.Path.GetRandomFileName());
                    // A real write of 16 bytes proves write permission, which the directory
                    // existing alone does not.
                    using (var dummiFileStream = File.OpenWrite(dummiFilePathName))
                    {
                        dummiFileStream.Write(Guid.NewGuid().ToByteArray(), 0, 16);
                        dummiFileStream.Flush();
                    }
                    File.Delete(dummiFilePathName);

                    returnValue = true;
                }
            }
            catch { };
            // Any exception, including a null path, yields false instead of propagating.
            return returnValue;
        }

        /// <summary>
        /// Checks if the current path is valid
        /// </summary>
        /// <returns></returns>
        public bool PathValid()
        {
            return ValidateRecordingPath(this.Path);
        }


        /// <summary>
        /// Returns free space remaining on the drive containing the configured recording path
        /// </summary>
        public long FreeSpace
        {
            get
            {
                return Talmevel.Common.Win32.FreeSpace(Path);
            }
        }
        /// <summary>
        /// Returns free space remaining on the drive containing the configured recording path in Mib
        /// </summary>
        public float FreeSpaceMiB
        {
            get
            {
                // Converted to float before dividing, so fractions of a MiB are kept.
                return (float)FreeSpace / 1048576L;
            }
        }
        /// <summary>
        /// Whether the recorder still warns when space runs low (until the user asks not to be warned again)
        /// </summary>
        public bool ShouldWarnOnLowSpace { get; set; } = true;

        /// <summary>
        /// Returns free space remaining on the drive containing the configured recording path in Gib
        /// </summary>
        public float FreeSpaceGiB
        {
            get
            {
                // Converted to float before dividing, so fractions of a GiB are kept.
                return (float)FreeSpace / 1073741824L;
            }
        }
    }
}
