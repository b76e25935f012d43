/*
 * Serializable task that wraps a single core OCR data object and has no logic of its own.
 */
using Talmevel.Data;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    [DataContract]
    public class OcrTask : ServiceTask
    {
        [DataMember]
        public Talmevel.Data.Core.Models.OcrTaskData OcrData { get; set; }
    }
}
