using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// WCF calls GetKnownTypes to learn which concrete creation-data types may stand in for this
    /// base type. IsReference keeps object identity when the object graph is serialized.
    /// </summary>
    [KnownType("GetKnownTypes")]
    [DataContract(IsReference = true)]
    public abstract class ServiceTaskCreationData
    {
        /// <summary>
        /// The list is cached after its first computation.
        /// </summary>
        private static IEnumerable<Type> KnownTypes;

        /// <summary>
        /// For task types with no affiliation. AffiliationId then stays 0.
        /// </summary>
        protected ServiceTaskCreationData(bool taskTypeRemappingSupported)
        {
            this.TaskTypeRemappingSupported = taskTypeRemappingSupported;
        }

        protected ServiceTaskCreationData(int affiliationId, bool taskTypeRemappingSupported)
        {
            this.AffiliationId = affiliationId;
            this.TaskTypeRemappingSupported = taskTypeRemappingSupported;
        }

        /// <summary>
        /// Affilaiton ID
        /// </summary>
        [DataMember]
        public int AffiliationId { get; set; }

        /// <summary>
        /// Whether to allow ServiceTaskTypeRemapping for this task
        /// </summary>
        [DataMember]
        public bool TaskTypeRemappingSupported { get; private set; }

        /// <summary>
        /// Return all known types
        /// Differences between this and ServiceTask's KnownTypes -
        ///     1. ServiceTaskCreationData may not contain DataMembers whose reference types are Abstract:
        ///            sealed classes in this assembly would otherwise need to be added explicitly, 
        ///            so the approach is to instead gather all assignable types implicitly
        ///     2. ServiceTask must specifically enumerate its known types explicitly, as it contains PersistentTaskData,
        ///            which is defined in Data, which imports Services, leading to a circular dependency otherwise
        /// </summary>
        /// <returns></returns>
        private static IEnumerable<Type> GetKnownTypes()
        {
            // This check is not locked. If two threads race, both may run the scan, which costs
            // repeated work, but each builds the same array.
            if (KnownTypes == null)
            {
                // The scan covers only this assembly. It includes the abstract base itself and
                // every subclass, so a new subclass needs no attribute change.
                KnownTypes = TalmevelObjects.GetLoadableTypes(typeof(ServiceTaskCreationData).Assembly).Where(type => type == typeof(ServiceTaskCreationData) || type.IsSubclassOf(typeof(ServiceTaskCreationData))).ToArray();
            }

            return KnownTypes;
        }
    }
}
