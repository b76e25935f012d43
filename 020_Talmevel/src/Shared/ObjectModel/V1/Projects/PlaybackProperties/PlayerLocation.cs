using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Projects.PlaybackProperties
{
    /// <summary>
    /// Playback location of embedded streams
    /// </summary>
    [DataContract]
    public enum PlayerLocation
    {
        /// <summary>
        /// Left is 0, the default placement when no value is set.
        /// </summary>
        [EnumMember]
        Left,

        [EnumMember]
        Right
    }
}
