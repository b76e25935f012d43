using Talmevel.Data;
using Talmevel.Tasks.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WCFLib
{
    /// <summary>
    /// Helper methods for task kinds
    /// </summary>
    public static class TaskKindHelper
    {
        /// <summary>
        /// Converts the filters to ignore to an IEnumerable of task kinds
        /// </summary>
        /// <param name="filters">the filter to convert</param>
        /// <returns>the converted task kinds</returns>
        public static IEnumerable<TaskKind> ConvertFilterKindsToTypes(ServiceTaskFilters filters)
        {
            // Both filter lists are rewritten in place, so the caller's filters object is
            // modified; the kinds removed from each list are collected for the reply.
            IEnumerable<TaskKind> ignoreTaskKinds;
            filters.ServiceTaskTypeIDs = TaskKind.ConvertKindsToTypes(filters.ServiceTaskTypeIDs, out ignoreTaskKinds);
            IEnumerable<TaskKind> ignoreMostRecentTaskKinds;
            filters.MostRecentServiceTaskTypeIDs = TaskKind.ConvertKindsToTypes(filters.MostRecentServiceTaskTypeIDs, out ignoreMostRecentTaskKinds);

            // Kinds from both lists are merged so the results can be mapped back whichever filter
            // matched them.
            return ignoreTaskKinds.Concat(ignoreMostRecentTaskKinds);
        }

        /// <summary>
        /// Converts the types to kinds and applys the set if the results contain the type to replace (for SDK backwards compatibility)
        /// </summary>
        /// <param name="results">the results to modify and ignore</param>
        /// <param name="kindsToReplace">the kinds to convert if they are in the result list</param>
        public static void ConvertResultTypesToKinds(IEnumerable<ServiceTaskStatus> results, IEnumerable<TaskKind> kindsToReplace)
        {
            foreach (var result in results)
            {
                TaskKind replacedKind;
                // Only results whose type maps to a kind the caller actually asked for are
                // renamed; other results keep their type id and name.
                if (TaskKind.TaskToKindMap.TryGetValue(result.JobServiceID, out replacedKind) && kindsToReplace.Contains(replacedKind))
                {
                    // The id and short name are both replaced so older SDK clients see the kind
                    // they requested.
                    result.JobServiceID = replacedKind.Id;
                    result.ServiceTaskTypeShortName = replacedKind.Name;
                }
            }
        }
    }
}
