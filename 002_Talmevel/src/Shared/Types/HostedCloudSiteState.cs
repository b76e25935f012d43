using System.Runtime.Serialization;

namespace Talmevel.Shared.Types
{
    /// <summary>
    /// An enum corresponding to hosted site states
    /// </summary>
    [DataContract]
    public enum HostedCloudSiteState
    {
        #region Values

        /// <summary>
        /// Site Active
        /// </summary>
        [EnumMember, Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "Site Active")]
        Active = 0,

        /// <summary>
        /// Viewing Blocked
        /// </summary>
        [EnumMember, Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "Viewing Blocked")]
        ViewingBlocked = 1,

        /// <summary>
        /// Recording Blocked
        /// </summary>
        [EnumMember, Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "Recording Blocked")]
        RecordingBlocked = 2,

        /// <summary>
        /// Recording And Viewing Blocked
        /// </summary>
        [EnumMember, Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "Recording and Viewing Blocked")]
        RecordingAndViewingBlocked = 3,

        /// <summary>
        /// Site Disabled
        /// </summary>
        [EnumMember, Talmevel.Shared.DescriptiveEnum.EnumDescription(Description = "Site Disabled")]
        Disabled = 4
        
        #endregion
    }
}
