using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Projects.PlaybackProperties
{
    /// <summary>
    /// A constant representing where the player is placed
    /// </summary>
    [DataContract]
    public enum PlayerLocation
    {
        /// <summary>
        /// Player on the left
        /// </summary>
        [EnumMember]
        Left = 0,

        /// <summary>
        /// Player on the right
        /// </summary>
        [EnumMember]
        Right = 1,
    }
}
