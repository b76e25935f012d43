using System.Runtime.Serialization;

namespace Talmevel.Shared.Types
{
    /// <summary>
    /// An enum corresponding to different types of servers
    /// </summary>
    [DataContract]
    public enum TalmevelServerType
    {
        #region Values

        /// <summary>
        ///webserver
        /// </summary>
        [EnumMember, Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "Web Server")]
        WebServer,

        /// <summary>
        /// Dataserver
        /// </summary>
        [EnumMember, Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "Data Server")]
        DataServer,

        #endregion
    }
}
