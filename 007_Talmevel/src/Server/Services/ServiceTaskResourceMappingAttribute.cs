using System;
using System.Collections.Generic;
using System.Linq;
using Talmevel.Shared;
using Talmevel.Shared.Stream;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Attribute which maps Enum types, instances, and TaskType IDs to the shared localized resource keys
    /// common to both End Point components and Service libraries.
    /// 
    /// This attribute can be applied multiple times when mapping 1 enum to multiple task types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ServiceTaskResourceMappingAttribute : Attribute
    {
        /// <summary>
        /// Metadata type of the mapped enum
        /// </summary>
        public Type EnumType { get; private set; }

        /// <summary>
        /// Base name used for localized resource lookup
        /// </summary>
        /// <remarks>
        /// This value provides the base resource name used to look up localized resource keys in all localized resource files.
        /// The lookup pattern for a resource key is [BaseResourceName] + [{enum value}|TaskName|NodeName]
        /// </remarks>
        public string BaseResourceName { get; private set; }

        /// <summary>
        /// The set of task type ids mapped to the base enum type and resource key.
        /// </summary>
        /// <remarks>
        /// Multiple ids may be mapped to the same base enum type due to different properties of the enum being observed.
        /// For example, SubState enum metadata may need to map to different task type ids based on Task Name or Node Name properties.
        /// </remarks>
        public IEnumerable<Guid> TaskTypeIDs { get; private set; }

        /// <summary>
        /// Each string must be Guid text or enumerating TaskTypeIDs throws FormatException. The
        /// parse is deferred and repeats on each enumeration.
        /// </summary>
        public ServiceTaskResourceMappingAttribute(Type enumType, string baseResourceName, params string[] taskTypeIDStrings)
        {
            this.EnumType = enumType;
            this.BaseResourceName = baseResourceName;
            this.TaskTypeIDs = taskTypeIDStrings.Select((current) => new Guid(current));
        }
    }
}
