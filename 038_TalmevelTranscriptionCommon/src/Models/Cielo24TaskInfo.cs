using System;
using Talmevel.Log.Application;

namespace Talmevel.Transcription.Common.Models
{
    // A second copy of the two enums of Cielo24Models.cs (other members); the build takes those, with the members
    // used from here added. This copy stays out of the build.
#if CIELO24_TASK_ENUMS_COPY
    public enum Cielo24TaskStatus
    {
        /// <summary>
        /// Members are matched by name without regard to case; parse failures fall back to Queued.
        /// </summary>
        Queued,
        Error,
        Completed
    };

    /// <summary>
    /// Parse failures fall back to Transcription.
    /// </summary>
    public enum Cielo24TaskType
    {
        Transcription,
        Transcoding,
        Copy
    };
#endif

    public class Cielo24TaskInfo
    {
        public string TaskId;
        public string TaskType;
        public string TaskRequestTime;
        public string TaskInfo;
        public string TaskStatus;

        /// <summary>
        /// An unparseable or null TaskStatus is logged and read as Queued, so an unknown task state
        /// is treated as still waiting rather than failed.
        /// </summary>
        public Cielo24TaskStatus Status
        {
            get
            {

                Cielo24TaskStatus status;
                if (!System.Enum.TryParse(TaskStatus, true, out status))
                {
                    ApplicationLogger.Log(EventDefinition.TranscriptionService_Cielo24TaskInfo_Status_ParseFailure, TaskStatus);
                    status = Cielo24TaskStatus.Queued;
                }
                return status;
            }
        }

        /// <summary>
        /// Parsed with the local culture; an unparseable value is logged and becomes
        /// DateTime.MinValue, so it sorts as oldest.
        /// </summary>
        public DateTime RequestTime
        {
            get
            {

                DateTime requestTime;
                if (!DateTime.TryParse(TaskRequestTime, out requestTime))
                {
                    ApplicationLogger.Log(EventDefinition.TranscriptionService_Cielo24TaskInfo_RequestTime_ParseFailure, TaskRequestTime);
                    requestTime = DateTime.MinValue;
                }
                return requestTime;
            }
        }
        /// <summary>
        /// An unknown type is logged and read as Transcription.
        /// </summary>
        public Cielo24TaskType Type
        {
            get
            {

                Cielo24TaskType type;
                if (!System.Enum.TryParse(TaskType, true, out type))
                {
                    ApplicationLogger.Log(EventDefinition.TranscriptionService_Cielo24TaskInfo_Type_ParseFailure, TaskType);
                    type = Cielo24TaskType.Transcription;
                }
                return type;
            }
        }
    }
}
