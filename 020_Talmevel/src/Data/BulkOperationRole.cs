using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    // IMPORTANT: If adding a new enum value, need to ensure the following:
    // 1. Add enum value (and description) to the enums variable in BulkOperationRoleChangeExistAddModel & GroupDescription dictionary (if local roles)
    // 2. Ensure that the role is part of the valid request in FolderApiController.ConvertToRoleIds
    // 3. Add to database enumeration in usp_UpdateAffiliationCrossNetworkSharingRuleBulkOperationRole
    // 4. Ensure that it is properly checked for within IsValidCrossNetworkRule in UserManager
    public enum BulkOperationRole
    {
        /// <summary>
        /// The values match the database enumeration named above, so they must not be renumbered.
        /// </summary>
        [EnumDescription("Creators")]
        Creator = 0,
        [EnumDescription("Any admin")]
        Admin = 1,
        [EnumDescription("Built-in admin only")]
        SuperAdmin = 2
    }
}
