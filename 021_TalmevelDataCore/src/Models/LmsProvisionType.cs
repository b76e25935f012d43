/*
 * LMS provisioning scope: All (0), the default, or Account (1).
 */
namespace Talmevel.Data.Core.Models
{
    public enum LmsProvisionType
    {
        All = 0,
        Account = 1,
	}
}
