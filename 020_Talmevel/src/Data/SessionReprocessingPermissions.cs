using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    /// <summary>
    /// These values reflect the available settings for the 
    /// potd.Permissions_SessionReprocessing setting.
    /// </summary>
    public enum SessionReprocessingPermissions
    {
        /// <summary>
        /// The default of 0 is the broadest group, and the values narrow as the number grows.
        /// </summary>
        [EnumDescription("Admins, creators & videographers")]
        CreatorsAdminsAndVideographer = 0,

        [EnumDescription("Admins only")]
        Admins = 1,

        [EnumDescription("Super admins (hosted) only")]
        SuperAdmins = 2
    }
}
