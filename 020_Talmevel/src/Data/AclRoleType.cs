/*
 * Role ids with explicit values. Administrator, UploadService and DepartmentAdministrator are
 * aliases sharing 3, 5 and 8, and None = 0 is the default.
 */
namespace Talmevel.Data
{
	public enum AclRoleType
	{
		Viewer			= 1,						
		Creator			= 2,				
		Admin			= 3,				
		Videographer	= 4,
        Service         = 5,
        Publisher       = 6,
        DirectViewerOnly= 7,
        DepartmentAdmin = 8,
        Custom          = 9,
        None            = 0,
        Administrator   = Admin,
        UploadService   = Service,
        ViewerWithLink  = 10,
        DepartmentAdministrator = DepartmentAdmin,
	}
}
