using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Talmevel.Data.Core.Models;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data
{
    /// <summary>
    /// Error code enumeration used by the claLink class to communicate errors to the player.
    /// </summary>
    public enum ErrorCode{
        /// <summary>
        /// Success.
        /// </summary>
        Success = 0,
        
        /// <summary>
        /// Site is disabled
        /// </summary>
        SiteDisabled,
        
        /// <summary>
        /// Login required.
        /// </summary>
        LoginRequired,
        /// <summary>
        /// Not authorized to view the content.
        /// </summary>
        AccessRequired,
        
        /// <summary>
        /// No need to login to view the podcast.
        /// </summary>
        PodcastRequired,

        // Links and Playlists related

        /// <summary>
        /// The url was malformed
        /// </summary>
        InvalidUrl,

        /// <summary>
        /// Sometimes LinkClass can't find the delivery or can't pull the information the requested for the delivery,
        /// such as an invalid ID or trying to retrieve information for a deleted delivery.
        /// </summary>
        InvalidDelivery,

        /// <summary>
        /// Encompasses any other errors we didn't anticipate.
        /// </summary>
        UnknownError,

        /// <summary>
        /// The requested Availability Window has either not opened yet, or has passed.
        /// </summary>
        NotInAvailabilityWindow,
            
        /// <summary>
        /// Url requires SSL.
        /// </summary>
        InvalidFormatForSSL,

        /// <summary>
        /// Values follow implicitly from Success = 0, so inserting or reordering members shifts
        /// every later number sent to the player. Add new members only at the end.
        /// </summary>
        InvalidPlaylistUrl,

        InvalidPlaylist,

        InvalidPlaylistNoSessions,

        HasPendingMergeOrCopyJobs,

        NetworkAccessDenied,
        /// <summary>
        /// The trailing comma is allowed, and new codes belong after this one.
        /// </summary>
        Archived,
    }

    /// <summary>
    /// Method to use to resolve user keys.
    /// </summary>
    [DataContract]
    public enum UserKeyFormat
    {
        /// <summary>
        /// Treat the provided user key as a.net 'un-decorated' uuid.
        /// </summary>
        [EnumMember]
        UnDecorated = 0,

        /// <summary>
        /// Treat the provided user key as an LDAP DN.
        /// </summary>
        [EnumMember]
        DBDecorated
    }

    /// <summary>
    /// Sort options for ServiceTasks via OData
    /// </summary>
    [DataContract]
    public enum ServiceTaskSort
    {
        /// <summary>
        /// Values from 64 up sort on related session and site data rather than on task columns; the
        /// numbers are explicit, so keep them stable.
        /// </summary>
        [EnumMember]
        Default = 0,
        [EnumMember]
        State = 1,
        [EnumMember]
        SubState = 2,
        [EnumMember]
        Progress = 3,
        [EnumMember]
        UpdatedDate = 4,
        [EnumMember]
        ServiceTaskType = 5,
        [EnumMember]
        SessionName = 64,
        [EnumMember]
        SessionDate = 65,
        [EnumMember]
        Site = 66
    }

    /// <summary>
    /// Its members have no EnumMember attribute, although the enum is marked DataContract.
    /// </summary>
    [DataContract]
    public enum ScheduledStartTimeFilterOptions
    {
        StartTimeInFuture,
        StartTimeInPast
    }

    /// <summary>
    /// Represents the type of client log entry.
    /// </summary>
    /// <remarks>
    /// Since this will also be transferred as a number to the analytics server,
    /// 	do not change the values of enum or delete entries.
    ///     Only add new ones at the end.
    /// </remarks>
    public enum ViewerClientLogEntryType
    {
        /// <summary>
        /// User has clicked the "Resync timeline" button.
        /// </summary>
        UserInitiatedSync = 1,

        /// <summary>
        /// Automatic desync detection has triggered resynchronizing the current segment.
        /// </summary>
        StreamDesync,

        /// <summary>
        /// Automatic desync detection has triggered an audio-only to video resynchronization.
        /// </summary>
        StreamSync,

        /// <summary>
        /// The stream that is playing has changed.
        /// </summary>
        StreamChange,

        /// <summary>
        /// The play state changed (play, pause, or stop)
        /// </summary>
        PlayStateChange,

        /// <summary>
        /// The user moved the playhead position
        /// </summary>
        PositionSet,

        /// <summary>
        /// The playback speed changed
        /// </summary>
        PlaybackSpeedChange,

        /// <summary>
        /// The user explicitly changed the video quality
        /// </summary>
        QualityChange,

        /// <summary>
        /// The user toggled fullscreen mode
        /// </summary>
        FullscreenChange,
        /// <summary>
        /// Implicitly 10, which follows FullscreenChange = 9; that value must not change.
        /// </summary>
        DeliveryInfoPatch
    }
}
