using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared
{
    /// <summary>
    /// Implicit values in order: Awake is 0 and is also the default of the type.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum RemoteRecorderSleepState
    {
        /// <summary>
        /// Awake state is the default state of the remote recorder.
        /// </summary>
        [EnumMember]
        Awake,

        /// <summary>
        /// Napping state indicates that the remote recorder is consuming 10% CPU cycle and is hidden from user.
        /// </summary>
        [EnumMember]
        Napping,

        /// <summary>
        /// Deep sleep state indicates that the remote recorder is not initialized. All resources are released.
        /// </summary>
        [EnumMember]
        DeepSleep,

        /// <summary>
        /// Caffeinated indicates that the remote recorder will never leave the Awake state until Defeinated.
        /// </summary>
        [EnumMember]
        Caffeinated
    }
}
