using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Talmevel.Shared;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Specifies the priority of a task for the TaskServer queue table
    /// Priorities > 0 are for duplicate jobs that should run before Uploads
    /// </summary>
    public static class ServiceTaskPriority
    {
        /// <summary>
        /// Values above Normal are for duplicate jobs that must run before uploads.
        /// </summary>
        public const int High = 100;
        public const int Normal = 0;
        public const int Low = -100;
        /// <summary>
        /// Just below Low; by its name, a low priority that sends no email.
        /// </summary>
        public const int LowNoEmail = -101;
    }

    public enum RemoteArchiveAvailability
    {
        // When committing a new delivery, delayed archiving is optional. Some source
        // types are assumed to not be available for playback (they will use re-ingest)
        Immediate,

        // Some source types, especially generated ones, will not really be available for playback
        // at least until after an encoding job completes.  We can't first commit to the delivery and
        // then archive, because it would be playable at first, so we have to archive before committing.
        Delayed
    }

    /// <summary>
    /// Flags enum; IncludeAll is 0, so it means that no part is omitted.
    /// </summary>
    [Flags]
    public enum ServiceTaskReadOptions
    {
        IncludeAll = 0,
        OmitData = 1,
        OmitStatus = 2,

        /// <summary>
        /// OmitData | OmitStatus is 3.
        /// </summary>
        OmitAll = OmitData | OmitStatus
    }

    /// <summary>
    /// DataContract and EnumMember let the values cross the service boundary.
    /// </summary>
    [DataContract]
    [Serializable]
    public enum ServerPresetDeviceType
    {
        [EnumMember]
        Video,

        [EnumMember]
        Audio,

        [EnumMember]
        None,
    }
}
