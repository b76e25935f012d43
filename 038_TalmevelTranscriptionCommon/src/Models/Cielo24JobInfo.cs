/*
 * Describes one job by id, name, language, status string and external id, plus its Cielo24TaskInfo
 * list, whose accessors parse each task's fields.
 */
using System.Collections.Generic;

namespace Talmevel.Transcription.Common.Models
{
    public class Cielo24JobInfo
    {
        public string JobId;
        public string JobName;
        public string Language;
        public string JobStatus;
        public List<Cielo24TaskInfo> Tasks;
        public string ExternalID;
    }
}
