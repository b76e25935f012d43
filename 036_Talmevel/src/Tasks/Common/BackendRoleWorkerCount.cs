namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Class used to allow the ConfigurationManagerRoleTabs to deserialize the worker counts
    /// from stored configuration values.
    /// </summary>
    public class BackendRoleWorkerCount
    {
        /// <summary>
        /// The name of the BackendRole, though this will need to get translated into a number
        /// for most operations with a call to GetBackendRoleDefinition.
        /// </summary>
        public string BackendRoleName { get; set; }

        /// <summary>
        /// Worker count option indicating how many workers should be present
        /// for the given role.
        /// </summary>
        public int? WorkerCount { get; set; }

        /// <summary>
        /// Method for getting the BackendRole definition from a serialized
        /// role name.
        /// </summary>
        /// <returns></returns>
        public BackendRole GetBackendRoleDefinition()
        {
            // The role object comes from GetRoleFromName, and any count override below is written
            // onto that object.
            BackendRole backendRoleDefinition = BackendRole.GetRoleFromName(BackendRoleName);
            // A null WorkerCount keeps the role's own count; only a stored value replaces it, e.g.
            // a stored 4 makes the returned role report 4 workers.
            if (WorkerCount.HasValue)
            {
                backendRoleDefinition.WorkerCount = WorkerCount.Value;
            }

            return backendRoleDefinition;
        }
    }
}
