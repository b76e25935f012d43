/*
 * Describes a membership provider by name, with flags for internal use, group ACL management,
 * group creation and account unification.
 */
namespace Talmevel.Data.Core.Models
{
    public class SiteMembershipProvider
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsInternal { get; set; }
        public bool AllowGroupAclManagement { get; set; }
        public bool CanCreateGroups { get; set; }
        public bool UnifyAccounts { get; set; }
    }
}
