using System;
using System.Runtime.Serialization;

namespace Talmevel.Data
{
    /// <summary>
    /// External data type.
    /// Record defining the elements of an access control list (ACL).
    /// </summary>
    /// <seealso cref="Schema.Types.AclEntry" />
    ///
    /// <seealso cref="Talmevel.Services.Services.IUserManagement" />
    /// <seealso cref="Talmevel.Services.Services.ISessionManagement2" />
    /// <seealso cref="Talmevel.Services.Services.IFolderManagement" />
    [DataContract]
    public struct AclEntry
    {
        /// <summary>
        /// <para>
        /// Gets or sets a string containing the username, access group name, or API key of
        /// a system or authentication plugin user to whom a permission applies.
        /// </para>
        /// <para>
        /// If the permission applies to a Talmevel user account, this field should
        /// contain the username of the account with the permission; otherwise, it should
        /// contain the key for the access group or system or auth plugin, and the
        /// <see cref="UserKeyFormat"/> should be set accordingly.
        /// </para>
        /// <para>
        /// The following usernames correspond to special groups of users:
        /// </para>
        /// <para>
        /// <code>aaaaaaaa-aaaa-aaaa-aaaa-aaaaaaaaaaaa</code> corresponds to all unauthenticated users.
        /// </para>
        /// <para>
        /// <code>aaaaaaa2-aaaa-aaaa-aaaa-aaaaaaaaaaaa</code> corresponds to all authenticated Talmevel users.
        /// </para>
        /// <para>
        /// Note that if this member is populated, <see cref="UserId"/> should be ignored.
        /// In this case, the corresponding user will be found by username/API key, not user ID.
        /// </para>
        /// </summary>
        [DataMember]
        public string UserKey { get; set; }

        /// <summary>
        /// Gets or sets the permissions level associated with the provided User.
        /// </summary>
        [DataMember]
        public AclRoleType Role { get; set; }

        /// <summary>
        /// Gets or sets the type of key specified in the <see cref="UserKey"/> property.
        /// </summary>
        [DataMember]
        public UserKeyFormat UserKeyFormat { get; set; }

        /// <summary>
        /// Gets or sets the user Guid.
        /// </summary>
        [DataMember]
        public Guid UserId { get; set; }
    }

    /// <summary>
    /// External Data Type.
    /// </summary>
    [DataContract]
    public class ErrorResponse
    {
        /// <summary>
        /// Extended error descriptions, to be shown only as developer feedback.
        /// </summary>
        [DataMember]
        public string DetailedErrorMessage;

        /// <summary>
        /// Human-readable error message intended to be shown to a user.
        /// </summary>
        [DataMember]
        public string ErrorMessage;

        /// <summary>
        /// Gets or sets a value indicating whether this error needs a Sign-in redirect.
        /// </summary>
        [DataMember]
        public bool LoginRedirect;

        /// <summary>
        /// Programmatic, publicly-knowable error code.
        /// </summary>
        [DataMember]
        public ErrorCode ErrorCode;

        /// <summary>
        /// Gets or sets originally requested resource.
        /// </summary>
        [DataMember]
        public string RedirectUrl;
    }

    /// <summary>
    /// External Data Type.
    /// </summary>
    /// <typeparam name="TResult">Type of batch operation results.</typeparam>
    [DataContract]
    public class BatchOperationResults<TResult>
        where TResult : BatchOperationItemResult
    {
        /// <summary>
        /// Number of failed operations.
        /// </summary>
        [DataMember]
        public int ItemFailedCount;

        /// <summary>
        /// Operation results.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.IEnumerable<TResult> ItemResults;
    }

    /// <summary>
    /// External Data Type.
    /// </summary>
    [DataContract]
    public class BatchOperationResults : BatchOperationResults<BatchOperationItemResult>
    {
    }

    /// <summary>
    /// External Data Type.
    /// </summary>
    [DataContract]
    public class BatchOperationItemResult
    {
        /// <summary>
        /// Gets or sets result description.
        /// </summary>
        [DataMember]
        public string Description;

        /// <summary>
        /// Gets or sets a value indicating whether the result is successful.
        /// </summary>
        [DataMember]
        public bool Succeeded;

        /// <summary>
        /// Gets or sets result message.
        /// </summary>
        [DataMember]
        public string Message;

        /// <summary>
        /// Mark result as failed with the specified reason.
        /// </summary>
        /// <param name="message">Failure reason.</param>
        public void Fail(string message)
        {
            // Only Succeeded and Message change. Description and the ItemFailedCount of any
            // containing results are not touched.
            this.Succeeded = false;
            this.Message = message;
        }
    }

    /// <summary>
    /// External Data Type.
    /// </summary>
    [DataContract]
    public class BatchOperationDeliveryResult : BatchOperationItemResult
    {
        /// <summary>
        /// Gets or sets the delivery id of the delivery operated on.
        /// </summary>
        [DataMember]
        public System.Guid DeliveryID;
    }

    /// <summary>
    /// External Data Type.
    /// </summary>
    [DataContract]
    public class BatchCopyDeliveryResult : BatchOperationDeliveryResult
    {
        /// <summary>
        /// Gets or sets the new delivery id.
        /// </summary>
        [DataMember]
        public Guid? NewSessionID;
    }

    /// <summary>
    /// Data type encapsulating data available to periodically poll during a broadcast.
    /// </summary>
    [DataContract]
    public class RecorderBroadcastData
    {
        /// <summary>
        /// Number of simultaneous viewers of this broadcast session.
        /// </summary>
        [DataMember]
        public int ViewerCount { get; set; }

        /// <summary>
        /// Array of questions submitted during a broadcast.
        /// </summary>
        [DataMember]
        public SimpleTimestamp[] Questions { get; set; }
    }

    /// <summary>
    /// Subset of information about an EventTarget. Generally used when all fields except name and url are not relevant.
    /// </summary>
    [DataContract]
    public class SimpleEventTarget
    {
        /// <summary>
        /// Gets or sets the PublicID of the EventTarget.
        /// </summary>
        [DataMember]
        public System.Guid PublicID { get; set; }

        /// <summary>
        /// Gets or sets the ID of the file containing the EventTarget.
        /// </summary>
        [DataMember]
        public System.Guid EventTargetFileId { get; set; }

        /// <summary>
        /// Gets or sets the type_name of the EventTarget.
        /// </summary>
        [DataMember]
        public string TypeName { get; set; }

        /// <summary>
        /// Gets or sets the url of the file containing the EventTarget.
        /// </summary>
        [DataMember]
        public string URL { get; set; }

        /// <summary>
        /// Gets or sets the name of the file containing the EventTarget.
        /// </summary>
        [DataMember]
        public string FileName { get; set; }
    }

    /// <summary>
    /// External data type.
    /// </summary>
    [DataContract]
    public class SimpleTimestamp
    {
        /// <summary>
        /// Gets or sets ID of the object in the database.
        /// </summary>
        [DataMember]
        public long ID { get; set; }

        /// <summary>
        /// Gets or sets the PublicId.
        /// </summary>
        [DataMember]
        public System.Guid PublicId { get; set; }

        /// <summary>
        /// Gets or sets the time in seconds relative to the start of the session.
        /// </summary>
        [DataMember]
        public double Time { get; set; }

        /// <summary>
        /// Gets or sets the duration if the timestamp represents a range.
        /// </summary>
        [DataMember]
        public double Duration { get; set; }

        /// <summary>
        /// Gets or sets the time in seconds absolute to the start of the stream.
        /// </summary>
        [DataMember]
        public double AbsoluteTime { get; set; }

        /// <summary>
        /// Gets or sets the creation time as a DateTime.
        /// </summary>
        [DataMember]
        public DateTime CreationDateTime
        {
            // This is a view over CreationTime. Both are data members, and with no Order set the
            // serializer reads them alphabetically, so CreationTime, read last, decides the value.
            get { return Shared.Helpers.TimeHelpers.UtcSecondsToDateTime(this.CreationTime); }
            set { this.CreationTime = Shared.Helpers.TimeHelpers.ToSeconds(value); }
        }

        /// <summary>
        /// Gets or sets the creation time in seconds since UTC epoch (for consistency with timestamp upload API).
        /// </summary>
        [DataMember]
        public double CreationTime { get; set; }

        /// <summary>
        /// Gets or sets the optional caption for the timestamp.
        /// </summary>
        [DataMember]
        public string Caption { get; set; }

        /// <summary>
        /// Gets or sets additional optional data.
        /// </summary>
        [DataMember]
        public string Data { get; set; }

        /// <summary>
        /// Gets or sets the timestamp type.
        /// </summary>
        [DataMember]
        public string EventTargetType { get; set; }

        /// <summary>
        /// Gets or sets the username of the commenter if available.
        /// </summary>
        [DataMember]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets an optional text identifier for the object represented by this timestamp.
        /// </summary>
        [DataMember]
        public string ObjectIdentifier { get; set; }

        /// <summary>
        /// Gets or sets an optional ID for the object represented by this timestamp.
        /// </summary>
        [DataMember]
        public Guid ObjectPublicIdentifier { get; set; }

        /// <summary>
        /// Gets or sets an optional text sequence number for the object represented by this timestamp.
        /// </summary>
        [DataMember]
        public string ObjectSequenceNumber { get; set; }

        /// <summary>
        /// Gets or sets an optional stream ID for the object represented by this timestamp.
        /// </summary>
        [DataMember]
        public Guid ObjectStreamID { get; set; }

        /// <summary>
        /// Gets or sets the ID of the session containing this timestamp.
        /// </summary>
        [DataMember]
        public Guid SessionID { get; set; }

        /// <summary>
        /// Gets or sets an optional URL for the timestamp.
        /// </summary>
        [DataMember]
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the timestamp was created during a webcast.
        /// </summary>
        [DataMember]
        public bool CreatedDuringWebcast { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the timestamp is blocking.
        /// </summary>
        [DataMember]
        public bool IsSessionPlaybackBlocking { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether forming a url to this event target requires user invocation.
        /// </summary>
        [DataMember]
        public bool UserInvocationRequiredInUrl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the timestamp is a question list timestamp.
        /// </summary>
        [DataMember]
        public bool IsQuestionList { get; set; }

        /// <summary>
        /// Gets or sets the user's display name.
        /// </summary>
        [DataMember]
        public string UserDisplayName { get; set; }
    }

    /// <summary>
    /// External data type.
    /// </summary>
    [DataContract]
    public class SimpleStream
    {
        /// <summary>
        /// Gets or sets the Public ID.
        /// </summary>
        [DataMember]
        public Guid PublicID { get; set; }

        /// <summary>
        /// Gets or sets the id of the file containing this stream (only available via GetSessionMediaURLs2).
        /// Will be set to Guid.Empty if the file is deleted.
        /// </summary>
        [DataMember]
        public Guid StreamFileId { get; set; }

        /// <summary>
        /// Gets or sets the start time from the beginning of the session.
        /// </summary>
        [DataMember]
        public double AbsoluteStart { get; set; }

        /// <summary>
        /// Gets or sets the end time from the beginning of the session.
        /// </summary>
        [DataMember]
        public double AbsoluteEnd { get; set; }

        /// <summary>
        /// Gets or sets the Stream Type. (see <see cref="StreamType"/>)
        /// </summary>
        [DataMember]
        public StreamType StreamType { get; set; }

        /// <summary>
        /// Gets or sets string representing stream type.
        /// </summary>
        [DataMember]
        public string StreamTypeName
        {
            get
            {
                // Serialized as the enum member's name, so it round-trips through StreamType.
                return this.StreamType.ToString();
            }
            set
            {
                // Enum.Parse is case-sensitive here and throws on null, empty or unknown names;
                // numeric strings are accepted as they stand.
                this.StreamType = (StreamType)System.Enum.Parse(typeof(StreamType), value);
            }
        }

        /// <summary>
        /// Gets or sets a User-supplied tag that can be used to identify this stream.
        /// </summary>
        [DataMember]
        public string Tag { get; set; }

        /// <summary>
        /// Gets or sets the broadcast type (if this is a broadcast stream)
        /// </summary>
        [DataMember]
        public Talmevel.Data.Core.Models.BroadcastType BroadcastType { get; set; }

        /// <summary>
        /// Gets or sets the start time of the stream relative to the start of the session.
        /// </summary>
        [DataMember]
        public double RelativeStart { get; set; }

        /// <summary>
        /// Gets or sets the end time of the stream relative to the start of the session.
        /// </summary>
        [DataMember]
        public double RelativeEnd { get; set; }

        /// <summary>
        /// Gets or sets the RTSP/RTMP urls for the stream.
        /// Can be null.
        /// </summary>
        [DataMember]
        public string StreamUrl { get; set; }

        /// <summary>
        /// Gets or sets the HTTP URL base (the file name portion is removed) for the stream
        /// Can be null.
        /// </summary>
        [DataMember]
        public string StreamHttpUrl { get; set; }

        /// <summary>
        /// Gets or sets the Media File Type for the viewer file.
        /// </summary>
        [DataMember]
        public Shared.MediaFileType ViewerMediaFileType { get; set; }

        /// <summary>
        /// Gets or sets the name of the folder where the stream resides.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets string representing viewer media type.
        /// </summary>
        [DataMember]
        public string ViewerMediaFileTypeName
        {
            get
            {
                return this.ViewerMediaFileType.ToString();
            }
            set
            {
                // Same parsing rules as StreamTypeName: case-sensitive, and throws on null, empty
                // or unknown names.
                this.ViewerMediaFileType = (Shared.MediaFileType)System.Enum.Parse(typeof(Shared.MediaFileType), value);
            }
        }

        /// <summary>
        /// Gets or sets a set of (relative) segments
        /// </summary>
        [DataMember]
        public Shared.Types.DeprecatedSegment[] RelativeSegments { get; set; }

        /// <summary>
        /// Gets or sets the Media File Type for the mediaeditor file.
        /// </summary>
        [DataMember]
        public System.Nullable<Shared.MediaFileType> EditMediaFileType { get; set; }

        /// <summary>
        /// Gets or sets string representing editing media type.
        /// </summary>
        [DataMember]
        public string EditMediaFileTypeName
        {
            get
            {
                // Null while unset, so an unset type round-trips as null rather than as a name.
                return !this.EditMediaFileType.HasValue ? null : this.EditMediaFileType.ToString();
            }
            set
            {
                // Null or empty maps back to an unset type, unlike the other name setters, which
                // throw.
                this.EditMediaFileType = string.IsNullOrEmpty(value) ? default(Shared.MediaFileType?) : ((Shared.MediaFileType?)
                    System.Enum.Parse(typeof(Shared.MediaFileType), value));
            }
        }

        /// <summary>
        /// Gets or sets the Media File Type for the mediaeditor file in the legacy format.
        /// See EditMediaFileType and EditMediaFileTypeName for the new format.
        /// </summary>
        [DataMember]
        [Obsolete("Member has been fully deprecated. Do not use.", true)]
        public System.Nullable<Shared.MediaFileType> EditMediaFileTypeLegacy { get; set; }

        /// <summary>
        /// Gets or sets the Media File Type for the source file.
        /// </summary>
        [DataMember]
        public Shared.MediaFileType SourceMediaFileType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the stream was interrupted during recording.
        /// </summary>
        [DataMember]
        public bool Interrupted { get; set; }

        /// <summary>
        /// Gets or sets a value that represents whether the video is 360 or not
        /// </summary>
        [DataMember]
        public Shared.MediaVRType VRType { get; set; }

        /// <summary>
        /// Gets or sets the Segment Duration (seconds) that this broadcast stream is being split
        /// into for delivery if this is a broadcast stream that is in the middle of being streamed,
        /// Typically this is the same as distribution or distribution-audio streams
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int? BroadcastSegmentDuration { get; set; }

        /// <summary>
        /// Gets or sets the Largest Segment Width (pixels) that this broadcast stream is to be
        /// transcoded into if this is a broadcast stream that is in the middle of streaming,
        /// Typically this is the same (or greater) than the largest single file version for distribution or distribution-audio streams
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int? BroadcastLargestWidth { get; set; }

        /// <summary>
        /// Gets or sets the Largest Segment Height (pixels) that this broadcast stream is to be
        /// transcoded into if this is a broadcast stream that is in the middle of streaming,
        /// Typically this is the same (or greater) than the largest single file version for distribution or distribution-audio streams
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int? BroadcastLargestHeight { get; set; }

        /// <summary>
        /// Gets or sets the Optimization token to speed up seek and playback functionality
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string OptimizationToken { get; set; }

        /// <summary>
        /// Gets or sets the time when the stream becomes available
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public System.Nullable<System.DateTime> StreamAvailableTime { get; set; }

        /// <summary>
        /// Determines if this is a live stream
        /// </summary>
        /// <returns>True if this is a live stream, false otherwise.</returns>
        public bool IsBroadcast()
        {
            // Any broadcast type other than None counts as live.
            return this.BroadcastType != Data.Core.Models.BroadcastType.None;
        }

        /// <summary>
        /// Determines if the stream is available at a given time
        /// </summary>
        /// <param name="now">Time as from DateTime.UtcNow</param>
        /// <returns>True if the URL has become available at the given time.</returns>
        public bool IsAvailable(System.DateTime now)
        {
            // Without an availability time, the stream counts as available at any time.
            if (this.StreamAvailableTime.HasValue)
            {
                // Inclusive, so the exact availability time counts. DateTime comparison ignores
                // Kind, so now and StreamAvailableTime must use the same time basis.
                return this.StreamAvailableTime.Value <= now;
            }

            return true;
        }
    }

    /// <summary>
    /// External data type. Provides simple information about a tag.
    /// </summary>
    [DataContract]
    public class SimpleTag
    {
        /// <summary>
        /// Gets or sets the public id of the tag.
        /// </summary>
        [DataMember]
        public Guid PublicId { get; set; }

        /// <summary>
        /// Gets or sets the content name of the tag
        /// </summary>
        [DataMember]
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets the number of times the tag has been used, as enabled by AddMissingTagsToSession.
        /// </summary>
        [DataMember]
        public long UsageCount { get; set; }
    }
}
