/*
 * Keeps the progress of one recording in a sidecar state file: whether it is in progress, failed
 * or completed, plus the queue folder name it was given. The worker reads this file on each pass
 * and rewrites it after each step.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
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
    };

    [DataContract]
    public class PanSkypeState
    {
        public static string DefaultExtension
        {
            get
            {
                return ".panskypestate";
            }
        }

        public PanSkypeState(PanSkypeStatus status)
        {
            this.Status = status;
            // A fresh GUID per new state, so each recording gets its own queue folder name, kept
            // across passes once saved.
            this.TargetFolderName = Guid.NewGuid().ToString();                
        }

        [DataMember]
        public PanSkypeStatus Status { get; set; }

        [DataMember]
        public string TargetFolderName { get; private set; }        

        public void SerializeSelf(String path)
        {
            TalmevelSerializer.Serialize(this, path, false);
        }

        public static bool TryDeserialize(String path, out PanSkypeState result)
        {
            result = null;

            if (File.Exists(path))
            {
                result = TalmevelSerializer.DeserializeFile<PanSkypeState>(path, false);
            }         

            // Returns false when the file is missing or reads back as null.
            return result != null;
        }
    }
}
