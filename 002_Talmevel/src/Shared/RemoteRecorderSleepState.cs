using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Talmevel.Shared
{
    /// <summary>
    /// An enum for the various possible values of a remote recorder's sleep state
    /// </summary>
    [DataContract]
    [Serializable]
    public enum RemoteRecorderSleepState
    {
        /// <summary>
        /// Default value for a remote recorder, indicates it is awake and application is operational
        /// </summary>
        [EnumMember]
        Awake = 0,

        /// <summary>
        /// In this mode, the computer is awake though the UI itself isn't functioning 
        /// </summary>
        [EnumMember]
        Napping,

        /// <summary>
        /// A deep sleep indicates that the recorder application is not functioning and won't start tasks or respond to
        /// user requests but can be woken up by the machine
        /// </summary>
        [EnumMember]
        DeepSleep,

        /// <summary>
        /// In this mode, an active task is keeping the machine from falling asleep
        /// </summary>
        [EnumMember]
        Caffeinated,
    }
}
