using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
	/// <summary>
	/// The numbers are not in order of how wide the access is, so the value must not be compared as
	/// a level.
	/// </summary>
	public enum BuiltInGroupSharePermissions
	{
        // IMPORTANT: If adding a new enum value, need to ensure the following:
        // 1. Add enum value (and description) as part of the sharing propagation enum in BuiltInGroup.cshtml
        // 2. If this share permission setting requires AssignmentPair processing, update AssignmentFolderIdToSharePermissionsForBuiltInGroup

        [EnumDescription("Admins, Creators, and Students with Assignment Folders")]
        Creators = 0,
        [EnumDescription("Admins only")]
        AdminsOnly = 1,
        [EnumDescription("Nobody")]
        Nobody = 2,
        [EnumDescription("Admins & Creators")]
        CreatorsNotDropboxUsers = 3
    }
}
