/*
 * Keeps the import status and target folder name for one watched video in a .panimportstate file
 * beside it, so each poll can tell whether the video still needs work. Reading falls back to the
 * older PanSkypeState file and converts it, so items recorded in that form carry on and are not
 * imported twice.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Talmevel.Shared;
using Talmevel.SkypeWatchFolder;

namespace Talmevel.VideoWatchFolder
{
    #region ImportStatus enum

    [DataContract]
    public enum ImportStatus
    {
        [EnumMember]
        InProgress,
        [EnumMember]
        Failed,
        [EnumMember]
        Completed
    }

    #endregion

    #region ImportState class

    /// <summary>
    /// State for WatchFolder (sub)Import stuff
    /// </summary>
    [DataContract]
    public class ImportState
    {
        private static string FileExtension => ".panimportstate";

        public ImportState(ImportStatus status, string targetFolderName)
        {
            this.Status = status;
            this.TargetFolderName = targetFolderName;
        }

        [DataMember]
        public ImportStatus Status
        {
            get;
            set;
        }

        [DataMember]
        public string TargetFolderName
        {
            get;
            set;
        }

        public void SerializeSelf(string path)
        {
            TalmevelSerializer.Serialize(this, path + FileExtension, false);
        }

        /// <summary>
        /// A .panimportstate file, if present, wins, and the older state is tried only when that
        /// file is missing. Nothing is written back here, so a converted state stays in memory
        /// until the caller saves it.
        /// </summary>
        static public bool TryDeserialize(string pathWithoutExtension, out ImportState result)
        {
            result = null;
            var targetPath = pathWithoutExtension + FileExtension;
            if (File.Exists(targetPath))
            {
                result = TalmevelSerializer.DeserializeFile<ImportState>(targetPath, false);
            }
            else
            {
                PanSkypeState oldPanSkypeState = null;
                if (PanSkypeState.TryDeserialize(pathWithoutExtension + PanSkypeState.DefaultExtension, out oldPanSkypeState))
                {
                    result = ConvertFrom(oldPanSkypeState);
                }
            }
            return result != null;
        }

        static private ImportState ConvertFrom(PanSkypeState panSkypeState)
        {
            // The cast maps by numeric value, so it holds only while both enums keep InProgress,
            // Failed and Completed in that order.
            return new ImportState((ImportStatus)panSkypeState.Status, panSkypeState.TargetFolderName);
        }
    }

    #endregion
}
