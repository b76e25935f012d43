using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    // IMPORTANT: If adding a new enum value, need to ensure the following:
    // 1. Add enum value (and description) to CopyMoveDescription dictionary
    // 2. Ensure that the role is part of the valid request in FolderApiController.ConvertToRoleIds
    // 3. Add to database enumeration in usp_UpdateAffiliationCrossNetworkSharingRuleEnableCopyMove
    // 4. Ensure that it is properly checked for within IsValidCrossNetworkRule in UserManager
    public enum CrossNetworkAccessRuleCopyMoveRole
    {
        /// <summary>
        /// The steps of 10 keep gaps for new roles, and the values match the database enumeration.
        /// </summary>
        [EnumDescription("Creators")]
        Creator = 10,
        [EnumDescription("Any admin")]
        Admin = 20,
        [EnumDescription("Built-in admin only")]
        SuperAdmin = 30
    }
}
