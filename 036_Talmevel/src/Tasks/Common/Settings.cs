namespace Talmevel.Tasks.Common
{
    using System.Collections.Generic;
    using System.Linq;
    using Talmevel.Settings;


    public class Settings : SettingsProvider<Settings>
    {
        /// <summary>
        /// Null or empty means no explicit configuration, so every non-legacy role is used.
        /// </summary>
        internal List<BackendRoleWorkerCount> EnabledRoleAndWorkerCounts { get; private set; }

        // non-obsolete roles. return any preconfigured in the setting or all available roles.
        public IEnumerable<BackendRole> EnabledRoles
        {
            get
            {
                // A configured list replaces the default entirely, so legacy roles can still be
                // enabled by listing them.
                var roles = (this.EnabledRoleAndWorkerCounts != null && this.EnabledRoleAndWorkerCounts.Any())
                    ? this.EnabledRoleAndWorkerCounts.Select(roleWorkerCount => roleWorkerCount.GetBackendRoleDefinition())
                    : BackendRole.AllRoles.Where(br => !br.IsLegacyRole);

                // Applied to both sources, so a default role whose WorkerCount is zero is also
                // dropped.
                return roles.Where(role => role.WorkerCount > 0); // Do not respect roles that have 0 workers requested.
            }
        }
    }
}
