/*
 * Represents a single event as a read-only, serializable value and converts it to and from the
 * core Event model, whose extended properties are flattened onto this class. Create copies each
 * field it reads from an Event, and ToEvent writes them back. The exception is Language: Create
 * always sets it to null and ToEvent never copies it, so it does not survive conversion.
 * GetRelativeStart turns the event's absolute time into an offset from its stream or session
 * start, and TimelineElement uses that offset as a secondary sort key.
 */
using Talmevel.Data;
using Talmevel.Data.Core.Models;
using EventTargetType = Talmevel.Data.EventTargetType;
using Talmevel.Shared;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    /// <summary>
    /// IsReference lets an event shared by several TimelineEventReference objects serialize once
    /// and read back as one instance.
    /// </summary>
    [DataContract(IsReference = true)]
    public class TimelineEvent
    {
        /// <summary>
        /// Builds a new Event with a new EventExtendedProperties holding the flattened fields. A
        /// null argument throws NullReferenceException on the first property read.
        /// </summary>
        public static Event ToEvent(TimelineEvent timelineEvent)
        {
            return new Event()
            {
                Caption = timelineEvent.Caption,
                CreationTime = timelineEvent.CreationTime,
                Data = timelineEvent.Data,
                HiddenFromViewer = timelineEvent.HiddenFromViewer,
                OriginID = timelineEvent.OriginID,
                PublicID = timelineEvent.PublicID,
                SequenceNumber = timelineEvent.SequenceNumber,
                Time = timelineEvent.Time,
                Url = timelineEvent.Url,
                ExtendedProperties = new Event.EventExtendedProperties()
                {
                    EventTargetId = timelineEvent.EventTargetId,
                    EventTargetInternalId = timelineEvent.EventTargetInternalId,
                    EventTargetType = timelineEvent.EventTargetType,
                    EventTargetTypeShortName = timelineEvent.EventTargetTypeShortName,
                    InternalId = timelineEvent.InternalId,
                    IsContextReady = timelineEvent.IsContextReady,
                    IsModerated = timelineEvent.IsModerated,
                    LifeCycleState = timelineEvent.LifeCycleState,
                    SessionId = timelineEvent.SessionId,
                    SessionStartTime = timelineEvent.SessionStartTime,
                    StreamId = timelineEvent.StreamId,
                    StreamStartTime = timelineEvent.StreamStartTime,
                    ThumbnailUrl = timelineEvent.ThumbnailUrl,
                    TopLevelCommentUserId = timelineEvent.TopLevelCommentUserId,
                    UserId = timelineEvent.UserId,
                    UserKey = timelineEvent.UserKey
                }
            };
        }

        /// <summary>
        /// Reads both the Event and its ExtendedProperties; the constructor parameter
        /// topLevelCommenterUserId fills TopLevelCommentUserId.
        /// </summary>
        public static TimelineEvent Create(Event coreEvent)
        {
            return new TimelineEvent(
                caption: coreEvent.Caption,
                publicID: coreEvent.PublicID,
                creationTime: coreEvent.CreationTime,
                data: coreEvent.Data,
                eventTargetId: coreEvent.ExtendedProperties.EventTargetId,
                eventTargetInternalId: coreEvent.ExtendedProperties.EventTargetInternalId,
                eventTargetType: coreEvent.ExtendedProperties.EventTargetType,
                eventTargetTypeShortName: coreEvent.ExtendedProperties.EventTargetTypeShortName,
                hiddenFromViewer: coreEvent.HiddenFromViewer,
                internalId: coreEvent.ExtendedProperties.InternalId,
                isContextReady: coreEvent.ExtendedProperties.IsContextReady,
                isModerated: coreEvent.ExtendedProperties.IsModerated,
                language: null,
                lifeCycleState: coreEvent.ExtendedProperties.LifeCycleState,
                originID: coreEvent.OriginID,
                sequenceNumber: coreEvent.SequenceNumber,
                sessionId: coreEvent.ExtendedProperties.SessionId,
                sessionStartTime: coreEvent.ExtendedProperties.SessionStartTime,
                streamId: coreEvent.ExtendedProperties.StreamId,
                streamStartTime: coreEvent.ExtendedProperties.StreamStartTime,
                thumbnailUrl: coreEvent.ExtendedProperties.ThumbnailUrl,
                time: coreEvent.Time,
                topLevelCommenterUserId: coreEvent.ExtendedProperties.TopLevelCommentUserId,
                url: coreEvent.Url,
                userKey: coreEvent.ExtendedProperties.UserKey,
                userId: coreEvent.ExtendedProperties.UserId);
        }

        /// <summary>
        /// Never filled by Create, so only events built directly through the constructor carry a
        /// language.
        /// </summary>
        [DataMember]
        public ContentLanguage? Language
        {
            get;
            private set;
        }

        [DataMember]
        public Guid PublicID
        {
            get;
            private set;
        }

        [DataMember]
        public Guid? EventTargetId
        {
            get;
            private set;
        }

        /// <summary>
        /// Carried through conversions only; GetRelativeStart does not read it and looks at
        /// StreamId and the start times instead.
        /// </summary>
        [DataMember]
        public Guid? SessionId
        {
            get;
            private set;
        }

        /// <summary>
        /// In GetRelativeStart, its presence alone decides whether the stream or session start time
        /// is the reference point; its value is not used.
        /// </summary>
        [DataMember]
        public Guid? StreamId
        {
            get;
            private set;
        }

        [DataMember]
        public Guid? UserId
        {
            get;
            private set;
        }

        /// <summary>
        /// TimelineElement groups events by this value when computing durations and keeps only
        /// Encoder targets in FilterToEncoderEventsOnly.
        /// </summary>
        [DataMember]
        public EventTargetType EventTargetType
        {
            get;
            private set;
        }

        [DataMember]
        public bool? HiddenFromViewer
        {
            get;
            private set;
        }

        [DataMember]
        public bool? IsContextReady
        {
            get;
            private set;
        }

        [DataMember]
        public double? CreationTime
        {
            get;
            private set;
        }

        /// <summary>
        /// Seconds on the same scale as Time; GetRelativeStart consults it only when StreamId is
        /// absent.
        /// </summary>
        [DataMember]
        public double? SessionStartTime
        {
            get;
            private set;
        }

        /// <summary>
        /// Seconds on the same scale as Time; GetRelativeStart consults it only when StreamId is
        /// set.
        /// </summary>
        [DataMember]
        public double? StreamStartTime
        {
            get;
            private set;
        }

        /// <summary>
        /// Absolute event time in seconds. GetRelativeStart subtracts a start time from it before
        /// calling TimeSpan.FromSeconds, so all three must share one scale.
        /// </summary>
        [DataMember]
        public double? Time
        {
            get;
            private set;
        }

        [DataMember]
        public int? EventTargetInternalId
        {
            get;
            private set;
        }

        /// <summary>
        /// The only numeric id here that is not nullable, so it always holds a value.
        /// </summary>
        [DataMember]
        public long InternalId
        {
            get;
            private set;
        }

        [DataMember]
        public int? SequenceNumber
        {
            get;
            private set;
        }

        [DataMember]
        public string Caption
        {
            get;
            private set;
        }

        [DataMember]
        public string Data
        {
            get;
            private set;
        }

        [DataMember]
        public string EventTargetTypeShortName
        {
            get;
            private set;
        }

        [DataMember]
        public string OriginID
        {
            get;
            private set;
        }

        [DataMember]
        public string ThumbnailUrl
        {
            get;
            private set;
        }

        [DataMember]
        public string Url
        {
            get;
            private set;
        }

        [DataMember]
        public string UserKey
        {
            get;
            private set;
        }

        [DataMember]
        public bool? IsModerated
        {
            get;
            private set;
        }

        [DataMember]
        public Guid? TopLevelCommentUserId
        {
            get;
            private set;
        }

        [DataMember]
        public LifeCycleState? LifeCycleState
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns null when Time is missing. With a StreamId, the offset is measured only from
        /// StreamStartTime, with no fallback to the session, so a stream event lacking
        /// StreamStartTime also yields null. Without a StreamId, it is measured from
        /// SessionStartTime. Example: Time 1000.5 and StreamStartTime 990 give 10.5 seconds. The
        /// result is negative when Time precedes the start.
        /// </summary>
        public TimeSpan? GetRelativeStart()
        {
            TimeSpan? retVal = null;
            if (Time.HasValue)
            {
                if (StreamId.HasValue)
                {
                    if (StreamStartTime.HasValue)
                    {
                        retVal = TimeSpan.FromSeconds(Time.Value - StreamStartTime.Value);
                    }
                }
                else if (SessionStartTime.HasValue)
                {
                    retVal = TimeSpan.FromSeconds(Time.Value - SessionStartTime.Value);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Every property is assigned here and all setters are private, so an instance does not
        /// change after construction. DataContractSerializer does not call this constructor when
        /// reading and sets the data members directly.
        /// </summary>
        public TimelineEvent(
            ContentLanguage? language,
            Guid publicID,
            Guid? eventTargetId,
            Guid? sessionId,
            Guid? streamId,
            Guid? userId,
            Guid? topLevelCommenterUserId,
            LifeCycleState? lifeCycleState,
            EventTargetType eventTargetType,
            bool? hiddenFromViewer,
            bool? isContextReady,
            bool? isModerated,
            double? creationTime,
            double? sessionStartTime,
            double? streamStartTime,
            double? time,
            int? eventTargetInternalId,
            long internalId,
            int? sequenceNumber,
            string caption,
            string data,
            string eventTargetTypeShortName,
            string originID,
            string thumbnailUrl,
            string url,
            string userKey)
        {
            Caption = caption;
            CreationTime = creationTime;
            Data = data;
            EventTargetId = eventTargetId;
            EventTargetInternalId = eventTargetInternalId;
            EventTargetType = eventTargetType;
            EventTargetTypeShortName = eventTargetTypeShortName;
            HiddenFromViewer = hiddenFromViewer;
            InternalId = internalId;
            IsContextReady = isContextReady;
            IsModerated = isModerated;
            Language = language;
            LifeCycleState = lifeCycleState;
            OriginID = originID;
            PublicID = publicID;
            SequenceNumber = sequenceNumber;
            SessionId = sessionId;
            SessionStartTime = sessionStartTime;
            StreamStartTime = streamStartTime;
            StreamId = streamId;
            ThumbnailUrl = thumbnailUrl;
            Time = time;
            TopLevelCommentUserId = topLevelCommenterUserId;
            Url = url;
            UserId = userId;
            UserKey = userKey;
        }
    }
}
