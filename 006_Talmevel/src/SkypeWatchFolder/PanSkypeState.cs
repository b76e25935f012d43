/*
 * Records how far the import of one watch-folder item got, as a status and a target folder name,
 * and saves it beside that item in a file ending in .panskypestate. SerializeSelf and
 * TryDeserialize work on the same path without extension, so a later run can read back what an
 * earlier run wrote.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Talmevel.Shared;

namespace Talmevel.SkypeWatchFolder
{
    [DataContract]
    public enum PanSkypeStatus
    {
        [EnumMember]
        InProgress,
        [EnumMember]
        Failed,
        [EnumMember]
        Completed
    }

    /// <summary>
    /// State for WatchFolder PanSkype Import stuff
    /// </summary>
    [DataContract]
    public class PanSkypeState
    {
        /// <summary>
        /// Appended to the path without extension by both SerializeSelf and TryDeserialize.
        /// </summary>
        private static string FileExtension => ".panskypestate";

        public PanSkypeState(PanSkypeStatus status)
        {
            this.Status = status;
        }

        [DataMember]
        public PanSkypeStatus Status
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
        /// Returns false both when no state file exists and when the serializer yields null, and
        /// result is null in either case.
        /// </summary>
        static public bool TryDeserialize(string pathWithoutExtension, out PanSkypeState result)
        {
            result = null;
            var targetPath = pathWithoutExtension + FileExtension;
            if (File.Exists(targetPath))
            {
                result = TalmevelSerializer.DeserializeFile<PanSkypeState>(targetPath, false);
            }
            return result != null;
        }
    }
}
