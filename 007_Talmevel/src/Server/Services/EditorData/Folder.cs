/*
 * Pairs a folder's display name with its public ID for the editor data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services.EditorData
{

    [DataContract(Namespace = "http://services.talmevel.example")]
    public class Folder
    {
        [DataMember]
        public string Name;

        [DataMember]
        public Guid PublicId;
    }
}
