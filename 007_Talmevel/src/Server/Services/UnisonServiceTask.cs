using System;
using System.Runtime.Serialization;
using Talmevel.Common;
using Talmevel.Data;
using Talmevel.Import;
using Talmevel.LoggerLib;
using Talmevel.Tasks.Common;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Object defining a task to be executed by a licensed task processor.
    /// </summary>
    [ServiceTaskResourceMappingAttribute(typeof(TaskState), "Unison_TaskState_", "e5c27568-406a-4ae7-850f-63923ddbf8e9", "C1776EA1-F296-4C5F-8A3D-77B109DB5F72", "D6255FFC-618F-4EE6-8EF5-45B7AB4DE113")]
    [ServiceTaskResourceMappingAttribute(typeof(UnisonServiceTaskSubState), "Unison_SubState_", "e5c27568-406a-4ae7-850f-63923ddbf8e9", "C1776EA1-F296-4C5F-8A3D-77B109DB5F72", "D6255FFC-618F-4EE6-8EF5-45B7AB4DE113")]
    [DataContract]
    public class UnisonServiceTask : ServiceTask
    {
        /// <summary>
        /// Information about import to be performed. Null if this task is not an import request.
        /// </summary>
        [DataMember]
        public ImportJob ImportJob;
    }
}
